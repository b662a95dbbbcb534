/*
 * Runs a rectangle figure as a set of FigureState classes (unselected, selected, move, rotate and
 * scale) that switch by calling controller.sm.NewState. Each state's Start reads the
 * PolygonController from the FigureSM it is given and then sets which handle objects (corners,
 * border lines, rotate icon) are shown and highlighted. In the selected, rotate and scale states,
 * a press picks the next state from the object that was hit. Releasing in move, rotate or scale
 * goes back to the selected state and calls UndoneManager.Step, except that a move released over
 * the trash button destroys the figure. PolygonSerialization stores the figure's position, z
 * rotation and polygon scale as a Base64 BinaryFormatter string and writes them back onto a
 * controller.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

/// <summary>
/// Drags the whole figure by the pointer's offset between input events and lifts it in the draw
/// order while dragging. On release it deletes the figure if the pointer is over the trash button,
/// and otherwise returns to the selected state.
/// </summary>
public class PolygonMoveState : FigureState
{
    PolygonController controller;
    /// <summary>
    /// Stored with the camera position subtracted; the camera position is added back before every
    /// trash-button test.
    /// </summary>
    Vector2 lastInputPosition;
    /// <summary>
    /// Sorting order saved by LiftOrderInLayer and written back by RestoreOrderInLayer in Stop.
    /// </summary>
    int orderInLayer = 0;

    public PolygonMoveState()
    {

    }

    /// <summary>
    /// Saves the current sorting order before forcing it to 5, so Stop can restore it; Start must
    /// run this before Stop calls RestoreOrderInLayer.
    /// </summary>
    void LiftOrderInLayer()
    {
        orderInLayer = controller.polygon.GetComponent<SpriteRenderer>().sortingOrder;
        controller.polygon.GetComponent<SpriteRenderer>().sortingOrder = 5;
    }

    void RestoreOrderInLayer()
    {
        controller.polygon.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
    }

    void Move(Vector2 position)
    {
        // Moving the root transform carries the polygon child and all handle objects with it.
        controller.gameObject.transform.position += (Vector3)position;
        // lastInputPosition still holds the previous pointer position here, because OnInputMove
        // updates it only after Move returns; the result is ignored, and only OnInputUp acts on
        // this test.
        TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position);
    }

    /// <summary>
    /// Hides every corner, line and rotate handle and clears their highlights, keeping only the
    /// polygon visible and highlighted.
    /// </summary>
    void SetMoveView()
    {
        controller.corners.ldown.SetActive(false);
        controller.corners.lup.SetActive(false);
        controller.corners.rdown.SetActive(false);
        controller.corners.rup.SetActive(false);

        controller.corners.ldown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.lup.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rdown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rup.GetComponent<RectCorner>().Highlight(false);

        controller.lines.down.SetActive(false);
        controller.lines.up.SetActive(false);
        controller.lines.left.SetActive(false);
        controller.lines.right.SetActive(false);

        controller.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
        controller.rotate.ico.SetActive(false);
        controller.rotate.line.SetActive(false);
        controller.polygon.SetActive(true);

        controller.highlight.DoHighlight(true);

        ZOrder.instance.UpInZOrder(controller.gameObject);
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);

        controller = fsm.GetComponent<PolygonController>();
        SetMoveView();
        // Seeds the first drag offset from the press position, in the same camera-relative form
        // that OnInputMove uses.
        lastInputPosition = InputSystem.instance.curPosition - (Vector2)CameraScale.instance.transform.position;

        LiftOrderInLayer();
    }

    /// <summary>
    /// Reverses what Start set up: it clears the highlight and restores the saved sorting order.
    /// </summary>
    public override void Stop()
    {
        controller.highlight.DoHighlight(false);

        RestoreOrderInLayer();
    }

    public override void Update()
    {

    }

    public override void OnInputDown(GameObject go)
    {
        
    }

    public override void OnInputUp()
    {
        // A release off the trash returns to the selected state. On the trash, DestroyImmediate
        // removes the figure before the destroy event is raised with the rectangle type. An undo
        // step is recorded in both cases.
        if(!TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position)) {
            controller.sm.NewState(new PolygonSelectedState());
        } else {
            GameObject.DestroyImmediate(controller.gameObject);
            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.rectangle);
            TrashButton.instance.RestoreSize();
        }

        UndoneManager.Step();
    }

    public override void OnInputMove(Vector2 position)
    {
        // Puts the new position into the same camera-relative form as lastInputPosition, so the
        // difference below is consistent.
        position = position - (Vector2)CameraScale.instance.transform.position;

        Vector2 diff = position - lastInputPosition;

        Move(diff);

        lastInputPosition = position;
    }
}
/// <summary>
/// Rotates the figure around a pivot by an angle built from the pointer's movement and the quadrant
/// it is in relative to that pivot.
/// </summary>
public class PolygonRotateState : FigureState
{
    PolygonController controller;
    Vector2 lastInputPosition;

    public PolygonRotateState()
    {

    }

    void SetSelectedView()
    {
        controller.corners.ldown.SetActive(false);
        controller.corners.lup.SetActive(false);
        controller.corners.rdown.SetActive(false);
        controller.corners.rup.SetActive(false);

        controller.corners.ldown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.lup.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rdown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rup.GetComponent<RectCorner>().Highlight(false);

        controller.lines.down.SetActive(false);
        controller.lines.up.SetActive(false);
        controller.lines.left.SetActive(false);
        controller.lines.right.SetActive(false);

        controller.rotate.ico.SetActive(true);
        controller.rotate.ico.GetComponent<RotateIcon>().Highlight(true);
        controller.rotate.line.SetActive(true);
        controller.polygon.SetActive(true);

        ZOrder.instance.UpInZOrder(controller.gameObject);
    }

    /// <summary>
    /// Picks per-axis signs from the pointer's quadrant around the pivot so that the weighted sum
    /// gives a rotation direction. In the upper-right quadrant the sign is (-1, 1): moving up by 1
    /// gives +1 (counterclockwise about +z), and moving right by 1 gives -1 (clockwise).
    /// </summary>
    Vector2 CornerCorrection(Vector3 position, Vector2 rotationPoint)
    {
        Vector2 pos = position - (Vector3)rotationPoint;

        if(pos.x > 0 && pos.y > 0) {
            return new Vector2(-1, 1);
        }

        if(pos.x < 0 && pos.y > 0) {
            return new Vector2(-1, -1);
        }

        if(pos.x < 0 && pos.y < 0) {
            return new Vector2(1, -1);
        }

        if(pos.x > 0 && pos.y < 0) {
            return new Vector2(1, 1);
        }

        // A pointer exactly on an axis through the pivot gets (0, 0), so that input event causes
        // no rotation.
        return new Vector2(0, 0);
    }

    void Rotate(Vector2 diff, Vector2 position)
    {
        List<BoltController> links = controller.GetConnections();

        // The polygon's centre is the pivot unless the figure has exactly one bolt connection, in
        // which case it turns about that bolt.
        Vector3 rotationPoint = controller.polygon.transform.position;

        if(links.Count == 1) {
            rotationPoint = links[0].gameObject.transform.position;
        }

        Vector2 sign = CornerCorrection(position, rotationPoint);

        diff = new Vector2(diff.x * sign.x, diff.y * sign.y);
        // Combines the signed movement into one scalar; its sign gives the direction and its size
        // the amount.
        float diffN = diff.x + diff.y;

        // The angle shrinks with distance from the polygon centre (not from the pivot). For diffN
        // 0.2 at distance 2: 0.2 * (1/2) * 50 = 5 degrees.
        float dist = Vector2.Distance(position, controller.polygon.transform.position);

        controller.transform.RotateAround(
            rotationPoint,
            new Vector3(0, 0, 1),
            diffN * (1f / dist) * 50f
        );
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);
        controller = fsm.GetComponent<PolygonController>();
        SetSelectedView();
        // Unlike the move state, positions here are kept as raw input positions with no camera
        // offset.
        lastInputPosition = InputSystem.instance.curPosition;
    }

    public override void Stop()
    {
        
    }

    public override void Update()
    {

    }

    /// <summary>
    /// A hit on the polygon starts a move and a hit on the rotate icon starts a rotation. Any other
    /// non-null object, such as a corner handle, starts scaling, and a press on nothing deselects
    /// the figure.
    /// </summary>
    public override void OnInputDown(GameObject go)
    {
        if(go != null) {
            if(go == controller.polygon) {
                controller.sm.NewState(new PolygonMoveState());
            } else if(go == controller.rotate.ico) {
                controller.sm.NewState(new PolygonRotateState());
            } else {
                controller.sm.NewState(new PolygonScaleState());
            }
        } else {
            controller.sm.NewState(new PolygonUnselectedState());
        }
    }

    /// <summary>
    /// Ending the rotation returns to the selected state and records one undo step.
    /// </summary>
    public override void OnInputUp()
    {
        controller.sm.NewState(new PolygonSelectedState());
        UndoneManager.Step();
    }

    public override void OnInputMove(Vector2 position)
    {
        Vector2 diff = position - lastInputPosition;

        lastInputPosition = position;

        Rotate(diff, position);
    }
}
/// <summary>
/// Resizes the polygon by dragging. Pointer movement is turned into the polygon's unrotated frame
/// to change localScale, while half of the raw movement shifts the root so the opposite side stays
/// roughly in place. Handles, border lines and Rigidbody2D mass are refreshed after each step.
/// </summary>
public class PolygonScaleState : FigureState
{
    PolygonController controller;
    Vector2 lastInputPosition;
    Vector2 lastInputPositionRaw;

    SpriteRenderer sr;

    /// <summary>
    /// Per-axis sign (+1 or -1) chosen once in Start from the quadrant where the drag began; it
    /// decides whether moving along an axis grows or shrinks that side.
    /// </summary>
    Vector2 correction;

    Rigidbody2D rigidBody;

    public PolygonScaleState()
    {
        
    }

    /// <summary>
    /// Shows and highlights all corner handles and border lines and hides the rotate handle; it
    /// raises the Z order only when controller.updateZOrder is set.
    /// </summary>
    void SetSelectedView()
    {
        controller.corners.ldown.SetActive(true);
        controller.corners.lup.SetActive(true);
        controller.corners.rdown.SetActive(true);
        controller.corners.rup.SetActive(true);

        controller.corners.ldown.GetComponent<RectCorner>().Highlight(true);
        controller.corners.lup.GetComponent<RectCorner>().Highlight(true);
        controller.corners.rdown.GetComponent<RectCorner>().Highlight(true);
        controller.corners.rup.GetComponent<RectCorner>().Highlight(true);

        controller.lines.down.SetActive(true);
        controller.lines.up.SetActive(true);
        controller.lines.left.SetActive(true);
        controller.lines.right.SetActive(true);

        controller.rotate.ico.SetActive(false);
        controller.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
        controller.rotate.line.SetActive(false);
        controller.polygon.SetActive(true);

        if(controller.updateZOrder) {
            ZOrder.instance.UpInZOrder(controller.gameObject);
        }
    }

    Vector2 BackRotate (Vector2 pos, float angle) {
        Vector2 newpos;
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);

        newpos.y = pos.y * cos - pos.x * sin;
        newpos.x = -pos.y * sin + pos.x * cos;

        return newpos;
    }

    Vector2 Rotate (Vector2 pos, float angle) {
        Vector2 newpos;
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);

        newpos.y = pos.y * cos + pos.x * sin;
        newpos.x = -pos.y * sin + pos.x * cos;

        return newpos;
    }

    /// <summary>
    /// Rotates a local offset counterclockwise by the root's z angle (x cos - y sin, x sin + y
    /// cos), turning axis-aligned handle offsets into world offsets.
    /// </summary>
    Vector3 ByRotate(Vector3 inputPos) {
        Vector3 newpos;
        float angle = controller.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);
        newpos.y = inputPos.y * cos + inputPos.x * sin;
        newpos.x = -inputPos.y * sin + inputPos.x * cos;
        newpos.z = inputPos.z;
        return newpos;
    }
    //Rotate to ZeroState
    Vector2 GetPositionByRotate(Vector2 inputPos) {
        Vector2 newpos;
        // Uses the polygon's world z rotation with the inverse formula, rotating by minus that
        // angle; as rotation is linear, differences of converted positions equal the converted
        // difference.
        float angle = controller.polygon.transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
        float cos = Mathf.Cos(angle);
        float sin = Mathf.Sin(angle);
        newpos.x = inputPos.x * cos + inputPos.y * sin;
        newpos.y = -inputPos.x * sin + inputPos.y * cos;
        return newpos;
    }

    /// <summary>
    /// Places every handle around the polygon centre from its size, taken as localScale times 4.
    /// For localScale (1, 0.5) the size is (4, 2), so ldown sits at the centre plus the rotated
    /// offset (-2 - cornerIcoShift, -1 - cornerIcoShift).
    /// </summary>
    void UpdateView()
    {
        Vector3 center = controller.polygon.transform.position;

        Vector2 scale = controller.polygon.transform.localScale * 4f;

        // corner icons
        controller.corners.ldown.transform.position = center +
            ByRotate(new Vector3(
                -scale.x / 2f - controller.cornerIcoShift,
                -scale.y / 2f - controller.cornerIcoShift,
                0
            ));

        controller.corners.lup.transform.position = center + 
            ByRotate(new Vector3(
                -scale.x / 2f - controller.cornerIcoShift,
                scale.y / 2f + controller.cornerIcoShift,
                0
            ));

        controller.corners.rup.transform.position = center + 
            ByRotate(new Vector3(
                scale.x / 2f + controller.cornerIcoShift,
                scale.y / 2f + controller.cornerIcoShift,
                0
            ));

        controller.corners.rdown.transform.position = center + 
            ByRotate(new Vector3(
                scale.x / 2f + controller.cornerIcoShift,
                -scale.y / 2f - controller.cornerIcoShift,
                0
            ));

        // border lines
        controller.lines.down.transform.position = center + 
            ByRotate(new Vector3(0, -scale.y / 2f - controller.cornerIcoShift, 0));

        // This local sr shadows the field of the same name. Horizontal lines take the width
        // (scale.x) as their length and keep their own thickness (size.y).
        SpriteRenderer sr = controller.lines.down.GetComponent<SpriteRenderer>();
        sr.size = new Vector3(scale.x, sr.size.y);



        controller.lines.up.transform.position = center + 
            ByRotate(new Vector3(0, scale.y / 2f + controller.cornerIcoShift, 0));

        sr = controller.lines.up.GetComponent<SpriteRenderer>();
        sr.size = new Vector3(scale.x, sr.size.y);



        controller.lines.right.transform.position = center + 
            ByRotate(new Vector3(scale.x / 2f + controller.cornerIcoShift, 0, 0));

        sr = controller.lines.right.GetComponent<SpriteRenderer>();
        // Side lines run along the height, so their length is scale.y.
        sr.size = new Vector3(scale.y, sr.size.y);



        controller.lines.left.transform.position = center + 
            ByRotate(new Vector3(-scale.x / 2f - controller.cornerIcoShift, 0, 0));

        sr = controller.lines.left.GetComponent<SpriteRenderer>();
        sr.size = new Vector3(scale.y, sr.size.y);



        // rotate
        controller.rotate.ico.transform.position = center +
            ByRotate(new Vector3(
                                scale.x / 2f + controller.cornerIcoShift + controller.rotateIcoShift,
                                0,
                                0
                            ));

        // The connector line is centred halfway between the right border line and the rotate icon,
        // and its length is set to rotateIcoShift so it spans that gap.
        controller.rotate.line.transform.position = center +
            ByRotate(new Vector3(scale.x / 2f + controller.cornerIcoShift + controller.rotateIcoShift / 2f,
                                0,
                                0
                            ));

        sr = controller.rotate.line.GetComponent<SpriteRenderer>();
        sr.size = new Vector2(controller.rotateIcoShift, sr.size.y);
    }

    /// <summary>
    /// Mass is proportional to area: a 4 by 2 figure gets 8 * 0.025 = 0.2.
    /// </summary>
    void UpdateMass()
    {
        Vector2 scale = controller.polygon.transform.localScale * 4f;

        rigidBody.mass = scale.x * scale.y * 0.025f;
    }

    /// <summary>
    /// Dividing by 4 turns a world-unit change into a localScale change, matching the times-4 size
    /// used in UpdateView. With correction.x = 1, moving 2 units right adds 0.5 to scale.x, so the
    /// width grows by 2 while the centre moves by 1 (half the raw movement).
    /// </summary>
    void Scale(Vector2 position, Vector3 fixCenterShift) {
        float xCorrected = position.x / 4 * correction.x;
        float yCorrected = position.y / 4 * correction.y;

        Vector3 oldScale = controller.polygon.transform.localScale;
        Vector3 newScale = new Vector3(oldScale.x + xCorrected,
                                    oldScale.y + yCorrected, oldScale.z);

        // Clamps each axis at minScaleSize and replaces that axis of the centre shift with half
        // the scale change actually applied, signed by correction.
        if (newScale.x < controller.minScaleSize) {
            newScale.x = controller.minScaleSize;

            if (correction.x > 0) {
                fixCenterShift.x = (newScale.x - oldScale.x) / 2;
            } else {
                fixCenterShift.x = (oldScale.x - newScale.x) / 2;
            }
        }

        if (newScale.y < controller.minScaleSize) {
            newScale.y = controller.minScaleSize;

            if (correction.y > 0) {
                fixCenterShift.y = (newScale.y - oldScale.y) / 2;
            } else {
                fixCenterShift.y = (oldScale.y - newScale.y) / 2;
            }
        }
        
        
        controller.polygon.transform.localScale = newScale;
        
        // The shift is applied to the root, so the handles move with it before UpdateView lays
        // them out again.
        controller.transform.position += fixCenterShift;

        UpdateView();
        UpdateMass();
    }

    /// <summary>
    /// Finds the quadrant of the given point around the polygon centre in the unrotated frame and
    /// writes -1 or +1 into x and y. Zero counts as +1, and z is returned unchanged.
    /// </summary>
    Vector2 CornerCorrection(Vector3 position)
    {
        Vector2 inputPos = GetPositionByRotate(position - controller.polygon.transform.position);

        if(inputPos.x < 0) {
            position.x = -1;
        } else {
            position.x = 1;
        }

        if(inputPos.y < 0) {
            position.y = -1;
        } else {
            position.y = 1;
        }


        return position;
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);

        controller = fsm.GetComponent<PolygonController>();

        sr = controller.polygon.GetComponent<SpriteRenderer>();
        rigidBody = controller.polygon.GetComponent<Rigidbody2D>();
        

        SetSelectedView();

        // Keeps the press position twice: raw for the world centre shift, and rotated for the size
        // change.
        lastInputPositionRaw = InputSystem.instance.curPosition;

        lastInputPosition = GetPositionByRotate(InputSystem.instance.curPosition);

        // Fixed for the whole drag, so crossing the centre mid-drag does not flip which side is
        // moving.
        correction = CornerCorrection(InputSystem.instance.curPosition);

        UpdateView();
        UpdateMass();
    }

    public override void Stop()
    {
        
    }

    public override void Update()
    {

    }

    public override void OnInputDown(GameObject go)
    {
        if(go != null) {
            if(go == controller.polygon) {
                controller.sm.NewState(new PolygonMoveState());
            } else if(go == controller.rotate.ico) {
                controller.sm.NewState(new PolygonRotateState());
            } else {
                controller.sm.NewState(new PolygonScaleState());
            }
        } else {
            controller.sm.NewState(new PolygonUnselectedState());
        }
    }

    public override void OnInputUp()
    {
        controller.sm.NewState(new PolygonSelectedState());
        UndoneManager.Step();
    }

    public override void OnInputMove(Vector2 position)
    {
        // Both last positions are updated before Scale runs, so each event applies only its own
        // movement.
        Vector2 diffRaw = position - lastInputPositionRaw;
        lastInputPositionRaw = position;

        position = GetPositionByRotate(position);

        Vector2 diff = position - lastInputPosition;
        lastInputPosition = position;

        Scale(diff, new Vector3(diffRaw.x / 2f, diffRaw.y / 2f, 0));
    }
}
/// <summary>
/// Idle selected state: it shows all handles, reacts to trash-click and reset-selection events, and
/// raises select and unselect events when it starts and stops.
/// </summary>
public class PolygonSelectedState : FigureState
{
    PolygonController controller;

    public PolygonSelectedState()
    {

    }

    void SetSelectedView() {
        controller.corners.ldown.SetActive(true);
        controller.corners.lup.SetActive(true);
        controller.corners.rdown.SetActive(true);
        controller.corners.rup.SetActive(true);

        controller.corners.ldown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.lup.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rdown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rup.GetComponent<RectCorner>().Highlight(false);

        controller.lines.down.SetActive(true);
        controller.lines.up.SetActive(true);
        controller.lines.left.SetActive(true);
        controller.lines.right.SetActive(true);

        controller.rotate.ico.SetActive(true);
        controller.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
        controller.rotate.line.SetActive(true);
        controller.polygon.SetActive(true);

        ZOrder.instance.UpInZOrder(controller.gameObject);
    }

    /// <summary>
    /// Removes the figure with the deferred Destroy and raises the destroy event with the rectangle
    /// type; it does nothing if Start never set the controller.
    /// </summary>
    void OnDeleteClick(object arg) {
        if(controller != null) {
            GameObject.Destroy(controller.gameObject);
            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.rectangle);
        }
    }

    void OnResetSeletion(object arg)
    {
        controller.sm.NewState(new PolygonUnselectedState());
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);

        controller = fsm.GetComponent<PolygonController>();

        // These subscriptions hold this state's methods; Stop must remove them, or a later trash
        // click would still reach a state that is no longer active.
        EventManager.Subscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Subscribe(PlayObject.eResetSelections, OnResetSeletion);

        // Raised after subscribing and before the view changes, with the figure's root object as
        // the argument.
        EventManager.SetEvent(FigureState.eOnSeclectFigure, controller.gameObject);

        SetSelectedView();
    }

    public override void Stop()
    {
        EventManager.Unsubscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Unsubscribe(PlayObject.eResetSelections, OnResetSeletion);

        EventManager.SetEvent(FigureState.eOnUnseclectFigure, controller.gameObject);
    }

    public override void Update()
    {

    }

    /// <summary>
    /// Same routing as the rotate and scale states: a polygon hit moves, a rotate-icon hit rotates,
    /// any other object scales, and a press on nothing deselects.
    /// </summary>
    public override void OnInputDown(GameObject go)
    {
        if (go != null) {
            if (go == controller.polygon) {
                controller.sm.NewState(new PolygonMoveState());
            } else if (go == controller.rotate.ico) {
                controller.sm.NewState(new PolygonRotateState());
            } else {
                controller.sm.NewState(new PolygonScaleState());
            }
        } else {
            controller.sm.NewState(new PolygonUnselectedState());
        }
    }

    public override void OnInputUp()
    {

    }

    public override void OnInputMove(Vector2 position)
    {

    }
}

/// <summary>
/// Snapshot of a figure's placement (world position, z rotation and polygon x/y scale) that can be
/// written to and read back from Base64 text.
/// </summary>
[System.Serializable]
public class PolygonSerialization
{
    [SerializeField]
    public float positionX;
    [SerializeField]
    public float positionY;
    [SerializeField]
    public float positionZ;
    [SerializeField]
    public float rotation;
    [SerializeField]
    public float scaleX;
    [SerializeField]
    public float scaleY;

    /// <summary>
    /// Kept out of the binary data, so a deserialized instance has no controller; values are always
    /// applied through the instance that was constructed.
    /// </summary>
    [NonSerialized]
    PolygonController polygonController;

    /// <summary>
    /// Resolves only the full name of PolygonSerialization during deserialization and throws
    /// SerializationException for any other type name found in the data.
    /// </summary>
    sealed class PolygonSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(PolygonSerialization).FullName) {
                return typeof(PolygonSerialization);
            }

            throw new SerializationException("Unexpected type in polygon data: " + typeName);
        }
    }

    /// <summary>
    /// Reads the root's world position and z euler angle, but the scale from the polygon child.
    /// </summary>
    public PolygonSerialization(PolygonController polygonController)
    {
        this.polygonController = polygonController;

        positionX = polygonController.transform.position.x;
        positionY = polygonController.transform.position.y;
        positionZ = polygonController.transform.position.z;

        rotation = polygonController.transform.rotation.eulerAngles.z;
        
        scaleX = polygonController.polygon.transform.localScale.x;
        scaleY = polygonController.polygon.transform.localScale.y;
    }

    /// <summary>
    /// Writes this object with BinaryFormatter into memory and returns the bytes as Base64.
    /// </summary>
    public string Serialize()
    {
        var bin = new BinaryFormatter();
        var mem = new MemoryStream();
        bin.Serialize(mem, this);
        mem.Position = 0;

        return Convert.ToBase64String(mem.ToArray());
    }

    /// <summary>
    /// Reads the Base64 payload from data[2], so the array needs at least three entries or indexing
    /// throws; invalid Base64 throws FormatException.
    /// </summary>
    public void Deserialize(string[] data)
    {
        var bin = new BinaryFormatter();
        bin.Binder = new PolygonSerializationBinder();
        byte[] tmp = Convert.FromBase64String(data[2]);
        var mem = new MemoryStream(tmp);

        // Values come from the decoded copy, but they are applied to this instance's controller,
        // because the copy's controller field is empty.
        PolygonSerialization tmpData = (PolygonSerialization)bin.Deserialize(mem);

        polygonController.transform.position = new Vector3(
            tmpData.positionX, tmpData.positionY, tmpData.positionZ
        );

        // Rotation is restored only about z; x and y euler angles become 0.
        polygonController.transform.eulerAngles = new Vector3(
            0, 0, tmpData.rotation
        );

        // The z scale is always set back to 1 rather than taken from the data.
        polygonController.polygon.transform.localScale = new Vector3(tmpData.scaleX, tmpData.scaleY, 1);

        mem.Close();
    }
}
/// <summary>
/// Idle unselected state: it hides all handles, colours the polygon with the unselected colour and
/// waits for a press on the polygon itself.
/// </summary>
public class PolygonUnselectedState : FigureState
{
    PolygonController controller;

    public PolygonUnselectedState()
    {

    }

    void SetUnselectedView()
    {
        controller.corners.ldown.SetActive(false);
        controller.corners.lup.SetActive(false);
        controller.corners.rdown.SetActive(false);
        controller.corners.rup.SetActive(false);

        controller.corners.ldown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.lup.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rdown.GetComponent<RectCorner>().Highlight(false);
        controller.corners.rup.GetComponent<RectCorner>().Highlight(false);

        controller.lines.down.SetActive(false);
        controller.lines.up.SetActive(false);
        controller.lines.left.SetActive(false);
        controller.lines.right.SetActive(false);

        controller.rotate.ico.SetActive(false);
        controller.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
        controller.rotate.line.SetActive(false);
        controller.polygon.SetActive(true);

        // Sets the colour directly, since this state does not go through the highlight component's
        // DoHighlight.
        controller.polygon.GetComponent<SpriteRenderer>().color = controller.highlight.unselectedColor;
    }

    /// <summary>
    /// Counts the figure as connected when its hm has any external connection or the polygon
    /// carries a HingeJoint2D; with no hm it is never connected.
    /// </summary>
    bool HaveConnections()
    {
        if(controller.hm == null) {
            return false;
        }

        if(controller.hm.ExtConnections.Count > 0) {
            return true;
        }

        if(controller.polygon.GetComponent<HingeJoint2D>() != null) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only a press on this figure's own polygon object can select it.
    /// </summary>
    bool CanSelect(GameObject go)
    {
        if(go == null) {
            return false;
        }

        if(go != controller.polygon) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds a complex object on the default layer at the pressed object's position and hands that
    /// object to Enumerate.
    /// </summary>
    void BuildComplexFigre(GameObject go)
    {
        GameObject tmp = ObjectBuilder.instance.Build(ObjectBuilder.instance.complexObject, Layers.DefaultLayer);
        tmp.transform.position = go.transform.position;
        tmp.GetComponent<ComplexController>().Enumerate(go);
    }

    /// <summary>
    /// Scans every ComplexController in the scene on each call and returns the first one that
    /// reports holding the object, or null.
    /// </summary>
    ComplexController FindComplexFigure(GameObject go)
    {
        ComplexController[] tmp = GameObject.FindObjectsOfType<ComplexController>();

        if(tmp != null && tmp.Length > 0) {
            foreach(var o in tmp) {
                if(o.HaveObject(go)) {
                    return o;
                }
            }
        }

        return null;
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);

        controller = fsm.GetComponent<PolygonController>();
        SetUnselectedView();

        // Detaches the controller's OnInput handler from the input event whenever the figure
        // becomes unselected.
        EventManager.Unsubscribe(InputSystem.eOnInput, controller.OnInput);
    }

    public override void Stop()
    {

    }

    public override void Update()
    {

    }

    /// <summary>
    /// A connected figure in group mode does not change state: it only builds a complex figure if
    /// none holds it yet. Otherwise a press on the polygon starts a move directly, so a drag can
    /// begin without a separate select step.
    /// </summary>
    public override void OnInputDown(GameObject go)
    {
        if (CanSelect(go)) {
            
            if (HaveConnections()) {
                if(FigureCommon.GroupMode()) {
                    if (FindComplexFigure(go) == null) {
                        BuildComplexFigre(go);
                    }
                } else {
                    controller.sm.NewState(new PolygonMoveState());
                }
            } else {
                controller.sm.NewState(new PolygonMoveState());
            }
        }
    }

    public override void OnInputUp()
    {

    }

    public override void OnInputMove(Vector2 position)
    {
        
    }
}
/// <summary>
/// Holds the four corner handle objects that the states show, hide, highlight and place as a group.
/// </summary>
[System.Serializable]
public class RectCorners
{
    public GameObject lup;
    public GameObject ldown;
    public GameObject rup;
    public GameObject rdown;
}
/// <summary>
/// Holds the four border line objects whose positions and lengths UpdateView sets from the polygon
/// size.
/// </summary>
[System.Serializable]
public class RectLines
{
    public GameObject up;
    public GameObject down;
    public GameObject left;
    public GameObject right;
}
/// <summary>
/// Holds the rotate icon and the line drawn between it and the figure.
/// </summary>
[System.Serializable]
public class RectRotate
{
    public GameObject ico;
    public GameObject line;
}
