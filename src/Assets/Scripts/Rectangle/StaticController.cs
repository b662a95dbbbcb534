/*
 * Drives a static figure in build mode. It owns the FigureSM, hit-tests and serializes the sFigure
 * body, and forwards input to the current state. Start links OnSelect and RectSerialize into a
 * SerializableObject when one exists, subscribes OnInput and enters StaticMove if no state is set
 * yet. Presses arrive through OnSelect and go to the state's OnInputDown; releases and moves
 * arrive through OnInput, only in build mode and only for touchable figures. Each frame that
 * collideAll is set, Update marks the highlight as an error while the body overlaps another object
 * that counts.
 */
using UnityEngine;

[RequireComponent(typeof(FigureSM))]
public class StaticController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start from the FigureSM that RequireComponent guarantees.
    /// </summary>
    public FigureSM sm;
    public GameObject sFigure;
    /// <summary>
    /// When true, Update checks overlaps every frame in build mode and sets the error highlight.
    /// </summary>
    public bool collideAll = false;

    public Highlight highlight;

    public float cornerIcoShift = 0.5f;
    public float rotateIcoShift = 1.5f;

    public float minScaleSize = 0.2f;

    /// <summary>
    /// Cleared only while RectDeserialize enters the unselected state, then set back.
    /// </summary>
    public bool updateZOrder = true;

    private BoxCollider2D rectCollider;
    private CircleCollider2D circleCollider;

    private PlayObject playObject;

    /// <summary>
    /// Returns the body only when it is active in the hierarchy and the first raycast hit at
    /// position is the body itself; otherwise returns null.
    /// </summary>
    public GameObject isMyPosition(Vector2 position)
    {
        GameObject result = null;

        if (sFigure.gameObject.activeInHierarchy)
        {
            result = isRectPosition(position);
            if (result != null)
            {
                return result;
            }
        }

        return result;
    }

    private GameObject isRectPosition(Vector2 position)
    {
        // A zero-direction RaycastAll acts as a point query. Only hits[0] is compared, so if
        // another collider is reported first the body is not found.
        RaycastHit2D[] hits = Physics2D.RaycastAll(position, Vector2.zero);

        if (hits.Length > 0 && hits[0].collider.gameObject == sFigure.gameObject)
        {
            return sFigure.gameObject;
        }

        return null;
    }

    public string RectSerialize()
    {
        StaticSerialization staticSerialization = new StaticSerialization(this);
        return staticSerialization.Serialize();
    }

    /// <summary>
    /// Loads position, rotation and size from data, then enters StaticUnselected.
    /// </summary>
    public void RectDeserialize(string[] data)
    {
        StaticSerialization staticSerialization = new StaticSerialization(this);
        staticSerialization.Deserialize(data);

        updateZOrder = false;

        sm.NewState(new StaticUnselected());

        updateZOrder = true;
    }

    /// <summary>
    /// Awake caches highlight and playObject so OnSelect and OnInput can read them regardless of
    /// Start order.
    /// </summary>
    private void Awake()
    {
        highlight = sFigure.GetComponent<Highlight>();
        playObject = sFigure.GetComponent<PlayObject>();
    }

    private void Start()
    {
        sm = GetComponent<FigureSM>();
        rectCollider = sFigure.GetComponent<BoxCollider2D>();
        circleCollider = sFigure.GetComponent<CircleCollider2D>();

        var so = GetComponent<SerializableObject>();
        if (so != null)
        {
            so.pfnOnSelect = OnSelect;
            so.pfnSerialize = RectSerialize;
        }

        // Subscribed here and again in OnSelect on a hit; removed on a miss and in OnDisable.
        EventManager.Subscribe(InputSystem.eOnInput, OnInput);

        // Only a figure with no state yet starts in StaticMove; a state set earlier is kept.
        if (sm.curState == null)
        {
            sm.NewState(new StaticMove());
        }
    }

    private bool NotUILayer(Vector2 position)
    {
        return !BuildPanel.IsMyPlace(position);
    }

    /// <summary>
    /// A null go means the press missed: input is detached, and a root figure (no parent) returns
    /// to unselected while a parented one keeps its state. A hit reattaches input and passes go to
    /// the current state.
    /// </summary>
    private void OnSelect(InputEventData ied, GameObject go)
    {
        if (!playObject.touchable)
        {
            // non touchable figure is inaccessible
            return;
        }

        if (go == null)
        {
            EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
            if (this.transform.parent == null)
            {
                sm.NewState(new StaticUnselected());
            }
        }
        else
        {
            EventManager.Subscribe(InputSystem.eOnInput, OnInput);
            sm.curState.OnInputDown(go);
        }
    }

    /// <summary>
    /// Down events are not handled here because OnSelect delivers them; outside build mode nothing
    /// is forwarded.
    /// </summary>
    private void OnInput(object arg)
    {        
        if (!playObject.touchable)
        {
            // non touchable figure is inaccessible
            return;
        }

        InputEventData data = (InputEventData)arg;
        
        if (GameManager.isBuildMode)
        {
            switch (data.type)
            {
                case InputEventType.onUp:
                    sm.curState.OnInputUp();
                    break;
                case InputEventType.onMove:
                    sm.curState.OnInputMove(data.position);
                    break;
            }
        }
    }

    /// <summary>
    /// These overlaps do not count: objects on the body's own layer when that layer is not the
    /// default one, and anything on the non-collider layer. Example: body and other object both on
    /// the default layer still counts as touching.
    /// </summary>
    private bool isInBreakList(GameObject gObject)
    {
        // ignore objects in the same non-default layer
        if (gObject.layer != Layers.DefaultLayer && sFigure.layer == gObject.layer)
        {
            return true;
        }

        // non colliders objects
        if (gObject.layer == Layers.nonColliderLayer)
        {
            return true;
        }

        return false;
    }

    private bool CheckRectTouching()
    {
        SpriteRenderer spriteRenderee = sFigure.GetComponent<SpriteRenderer>();
        // The box uses the body's position, the sprite's drawn size and the z rotation, so it
        // follows SpriteRenderer.size rather than the collider's shape.
        Collider2D[] touched = Physics2D.OverlapBoxAll(sFigure.transform.position, spriteRenderee.size, sFigure.transform.rotation.eulerAngles.z);
        foreach (var i in touched)
        {
            // if object not in break list
            if (!isInBreakList(i.gameObject) && i.gameObject != sFigure)
            {
                return true;
            }
        }

        return false;
    }

    private bool CheckCircleTouching()
    {
        CircleCollider2D circle = sFigure.GetComponent<CircleCollider2D>();
        // The radius is scaled by localScale.x only.
        Collider2D[] touched = Physics2D.OverlapCircleAll(sFigure.transform.position, circle.radius * sFigure.transform.localScale.x);
        foreach (var i in touched)
        {
            // if object not in break list
            if (!isInBreakList(i.gameObject) && i.gameObject != sFigure)
            {
                return true;
            }
        }

        return false;
    }

    private void Update()
    {
        // set error highlight if it's touching any object

        if (GameController.instance != null)
        {
            if (GameController.instance.buildMode && collideAll)
            {
                if (rectCollider != null)
                {
                    highlight.errorState = CheckRectTouching();
                }
                // When both colliders are present, the circle check runs second and its result
                // replaces the box result.
                if (circleCollider != null)
                {
                    highlight.errorState = CheckCircleTouching();
                }
            }
        }
    }

    /// <summary>
    /// Stops the current state before detaching input.
    /// </summary>
    private void OnDisable()
    {
        sm.curState.Stop();
        EventManager.Unsubscribe(InputSystem.eOnInput, OnInput);
    }
}
