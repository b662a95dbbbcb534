/*
 * Drives one circle figure in build mode: it caches the circle's components in Start, registers
 * selection and serialization callbacks with a SerializableObject, and forwards input to whichever
 * FigureState the FigureSM currently holds. The state classes read its public fields (corners,
 * lines, circle, highlight, hm, updateZOrder) to lay out handles, and they call back into its
 * connection methods. DisableConnectionts fills a cached bolt list that EnableConnectionts reuses,
 * so the two must run in that order. In build mode with checkCollider on, every frame marks
 * overlaps with other colliders through the Highlight error state.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(FigureSM))]
public class CircleController : MonoBehaviour
{
    public FigureSM sm;

    public GameObject circle;
    public float cornerIcoShift = 0.5f;
    public float minScaleSize = 0.2f;
    /// <summary>
    /// Read by CircleScaleState.SetSelectedView. CircleDeserialize clears it briefly so that
    /// entering the scale state does not raise the figure in ZOrder.
    /// </summary>
    public bool updateZOrder = true;
    public bool checkCollider = true;

    public CircleCorners corners;
    public CircleLines lines;

    public HingeManager hm;

    public Highlight highlight;

    public bool isSelected;

    private CircleCollider2D circleCollider;

    private PlayObject playObject;

    /// <summary>
    /// Cache filled by Reconect and DisableConnectionts. EnableConnectionts walks it without
    /// querying again, so it holds nothing until one of those has run.
    /// </summary>
    private List<BoltController> connections;

    /// <summary>
    /// Copies the circle scale from the other CircleController, then passes through
    /// CircleScaleState so the handles are laid out for the copied size, and ends in
    /// CircleMoveState.
    /// </summary>
    public void MakeAsClone(GameObject clone)
    {
        Debug.Log("CircleController -> MakeAsClone");
        var otherController = clone.GetComponent<CircleController>();

        circle.transform.localScale = otherController.circle.transform.localScale;

        sm.NewState(new CircleScaleState());
        sm.NewState(new CircleMoveState());
    }
    /// <summary>
    /// Tells which part of this figure lies under a point. Corner handles are tested before the
    /// body, and only while ldown is active, as in the selected and scale views. Returns null when
    /// neither matches.
    /// </summary>
    public GameObject isMyPosition(Vector2 position)
    {
        GameObject result = null;

        if (corners.ldown.gameObject.activeInHierarchy)
        {
            result = isCornerPosition(position);
            if (result != null)
            {
                return result;
            }
        }

        if (circle.gameObject.activeInHierarchy)
        {
            result = isRectPosition(position);
            if (result != null)
            {
                return result;
            }
        }

        return result;
    }
    GameObject isRectPosition(Vector2 position)
    {
        // A zero-length RaycastAll acts as a point query. Only the first hit is compared, so if
        // another collider is reported first this returns null.
        RaycastHit2D[] hit = Physics2D.RaycastAll(position, Vector2.zero);

        if (hit.Length > 0 && hit[0].collider.gameObject == circle.gameObject)
        {
            return circle.gameObject;
        }

        return null;
    }
    GameObject isCornerPosition(Vector2 position)
    {
        RaycastHit2D[] hit = Physics2D.RaycastAll(position, Vector2.zero);

        if (hit.Length > 0)
        {
            if (hit[0].collider.gameObject == corners.ldown.gameObject)
            {
                return corners.ldown.gameObject;
            }
            if (hit[0].collider.gameObject == corners.lup.gameObject)
            {
                return corners.lup.gameObject;
            }
            if (hit[0].collider.gameObject == corners.rdown.gameObject)
            {
                return corners.rdown.gameObject;
            }
            if (hit[0].collider.gameObject == corners.rup.gameObject)
            {
                return corners.rup.gameObject;
            }
        }

        return null;
    }
    /// <summary>
    /// Gathers bolts from two sources. First come the external connections listed by a HingeManager
    /// found in children, skipping null entries and entries without a BoltController. Then come all
    /// BoltControllers under this object. A bolt found both ways appears twice. The result may be
    /// empty but is never null.
    /// </summary>
    public List<BoltController> GetConnections()
    {
        List<BoltController> result = new List<BoltController>();
        HingeManager hm = GetComponentInChildren<HingeManager>();
        if (hm != null && hm.ExtConnections != null && hm.ExtConnections.Count > 0)
        {
            foreach (var item in hm.ExtConnections)
            {
                if (item != null)
                {
                    BoltController bcont = item.GetComponent<BoltController>();
                    if (bcont != null)
                    {
                        result.Add(bcont);
                    }
                }
            }
        }

        BoltController[] intBolt = GetComponentsInChildren<BoltController>();
        if (intBolt != null && intBolt.Length > 0)
        {
            result.AddRange(intBolt);
        }

        return result;
    }
    /// <summary>
    /// Refreshes the cached list and asks each bolt to update its connection. CircleSelectedState
    /// calls this when it starts.
    /// </summary>
    public void Reconect()
    {

        connections = GetConnections();

        if (connections.Count > 0)
        {
            foreach (var item in connections)
            {
                item.UpdateConnection();
            }
        }

    }
    /// <summary>
    /// Queries and caches the connections before disconnecting them, so EnableConnectionts later
    /// reconnects exactly this set.
    /// </summary>
    public void DisableConnectionts()
    {
        connections = GetConnections();
        if (connections.Count > 0)
        {
            foreach (var item in connections)
            {
                item.Disconnect();
            }
        }
    }
    public void EnableConnectionts()
    {
        if (connections.Count > 0)
        {
            foreach (var item in connections)
            {
                item.Connect();
            }
        }
    }
    /// <summary>
    /// Each child bolt is disconnected, reported as a destroyed motor or bolt according to isMotor,
    /// and destroyed at once. DestroyImmediate matters because Reconect then queries the children
    /// again, and a deferred Destroy would still leave the bolts in that query.
    /// </summary>
    public void DestroyConnections()
    {
        BoltController[] childBolts = GetComponentsInChildren<BoltController>();
        if (childBolts != null && childBolts.Length > 0)
        {
            foreach (var item in childBolts)
            {
                item.Disconnect();
                EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, (item.isMotor) ? BuildCounter.BuildObjectType.motor : BuildCounter.BuildObjectType.bolt);
                DestroyImmediate(item.gameObject);
            }
        }

        Reconect();
    }
    public string CircleSerialize()
    {
        CircleSerialization serialization = new CircleSerialization(this);
        return serialization.Serialize();
    }
    /// <summary>
    /// Applies the stored position and scale, then enters CircleScaleState with updateZOrder off so
    /// the handles and mass match the loaded scale without changing z order. It finishes in
    /// CircleUnselectedState.
    /// </summary>
    public void CircleDeserialize(string[] data)
    {
        CircleSerialization serialization = new CircleSerialization(this);
        serialization.Deserialize(data);

        sm = GetComponent<FigureSM>();

        updateZOrder = false;
        sm.NewState(new CircleScaleState());
        sm.NewState(new CircleUnselectedState());
        updateZOrder = true;
    }

    void Awake()
    {

    }
    /// <summary>
    /// Caches components from the circle child and hooks OnSelect and CircleSerialize into the
    /// SerializableObject if one is present. It subscribes to the input, play-start and
    /// reset-selection events that OnDestroy removes.
    /// </summary>
    void Start()
    {
        sm = GetComponent<FigureSM>();
        hm = circle.GetComponent<HingeManager>();
        playObject = circle.GetComponent<PlayObject>();
        highlight = circle.GetComponent<Highlight>();
        circleCollider = circle.GetComponent<CircleCollider2D>();

        SerializableObject so = GetComponent<SerializableObject>();
        if (so != null)
        {
            so.pfnOnSelect = OnSelect;
            so.pfnSerialize = CircleSerialize;
        }

        EventManager.Subscribe(InputSystem.eOnInput, OnInput);
        EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
        EventManager.Subscribe(FigureCommon.eResetSelection, OnResetSelection);

        // Falls back to the move state only when nothing, such as CircleDeserialize or
        // MakeAsClone, has already set a state.
        if (sm.curState == null)
        {
            sm.NewState(new CircleMoveState());
        }
    }
    bool NotUILayer(Vector2 position)
    {
        return !BuildPanel.IsMyPlace(position);
    }
    /// <summary>
    /// A null target means the figure lost selection: input is unsubscribed and the figure becomes
    /// unselected. Otherwise input is subscribed and the press goes to the current state. All of
    /// this is skipped while the play object is not touchable.
    /// </summary>
    void OnSelect(InputEventData ied, GameObject go)
    {
        if (!playObject.touchable)
        {
            return;
        }
        if (go == null)
        {
            EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
            sm.NewState(new CircleUnselectedState());
            return;
        }
        EventManager.Subscribe(InputSystem.eOnInput, OnInput);
        sm.curState.OnInputDown(go);
    }
    void OnInput(System.Object arg)
    {
        if (!playObject.touchable)
        {
            return;
        }

        InputEventData ied = (InputEventData)arg;

        // Up and move events reach the state only in build mode. Other event types are ignored.
        if (GameManager.isBuildMode)
        {

            switch (ied.type)
            {
                case InputEventType.onUp:
                    sm.curState.OnInputUp();
                    break;

                case InputEventType.onMove:
                    sm.curState.OnInputMove(ied.position);
                    break;
            }
        }
    }


    /// <summary>
    /// Ignores anything on nonColliderLayer, and anything on the circle's own layer unless that
    /// layer is the default one.
    /// </summary>
    bool isInBreakList(GameObject gObject)
    {

        if (gObject.layer != Layers.DefaultLayer && circle.layer == gObject.layer) return true;
        return gObject.layer == Layers.nonColliderLayer;
    }
    bool CheckTouching()
    {

        if (circle != null)
        {
            CircleCollider2D crcl = circle.GetComponent<CircleCollider2D>();
            if (crcl != null)
            {
                // The overlap radius is the collider radius times the x scale. A radius of 0.5 at
                // scale 2 tests a circle of radius 1.0 around the figure's position.
                Collider2D[] colliders = Physics2D.OverlapCircleAll(circle.transform.position, crcl.radius * circle.transform.localScale.x);

                foreach (var item in colliders)
                {
                    // The circle's own collider also shows up in the overlap, so it is excluded by
                    // this test.
                    if (!isInBreakList(item.gameObject) && item.gameObject != circle) return true;
                }

                return false;
            }
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.instance != null && GameController.instance.buildMode && checkCollider)
        {
            highlight.errorState = CheckTouching();
        }
    }

    void OnStartPlay(System.Object arg)
    {
        sm.NewState(new CircleUnselectedState());
    }
    void OnResetSelection(System.Object arg)
    {
        sm.NewState(new CircleUnselectedState());
    }

    /// <summary>
    /// Stops the active state so it can undo its own view and connection changes, then drops the
    /// three subscriptions made in Start.
    /// </summary>
    private void OnDestroy()
    {
        if (sm != null)
        {
            sm.curState.Stop();
        }
        EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
        EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
        EventManager.Unsubscribe(FigureCommon.eResetSelection, OnResetSelection);
    }
}
