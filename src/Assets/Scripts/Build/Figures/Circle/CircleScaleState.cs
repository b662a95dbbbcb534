/*
 * Resize state for a circle, entered when a corner handle is pressed. Pointer positions are mapped
 * into the circle's unrotated frame. Each delta is sign-corrected by the quadrant of the grabbed
 * corner and then grows or shrinks the circle uniformly. After every step the handles and edge
 * lines are placed around the new size and the rigidbody mass is recomputed from the radius. Bolt
 * connections are disconnected on entry and reconnected on Stop.
 */
using UnityEngine;


public class CircleScaleState : FigureState
{
    private CircleController controller;

    private Vector2 lastInputPosition;

    private SpriteRenderer sr;

    /// <summary>
    /// Per-axis sign, +1 or -1, from CornerCorrection, so that dragging any corner outward enlarges
    /// the circle.
    /// </summary>
    private Vector2 correction;

    Rigidbody2D rigidBody;

    void SetSelectedView()
    {
        controller.corners.ldown.SetActive(true);
        controller.corners.lup.SetActive(true);
        controller.corners.rdown.SetActive(true);
        controller.corners.rup.SetActive(true);

        controller.corners.ldown.GetComponent<CircleCorner>().Highlight(true);
        controller.corners.lup.GetComponent<CircleCorner>().Highlight(true);
        controller.corners.rdown.GetComponent<CircleCorner>().Highlight(true);
        controller.corners.rup.GetComponent<CircleCorner>().Highlight(true);

        controller.lines.down.SetActive(true);
        controller.lines.up.SetActive(true);
        controller.lines.left.SetActive(true);
        controller.lines.right.SetActive(true);

        controller.circle.SetActive(true);
        if (controller.updateZOrder)
        { ZOrder.instance.UpInZOrder(controller.gameObject); }
    }

    /// <summary>
    /// Rotates a local offset counterclockwise by the controller's z angle so that handle offsets
    /// follow the figure's rotation. At 90 degrees, (1,0) becomes (0,1).
    /// </summary>
    Vector3 ByRotate(Vector3 inputPos)
    {
        Vector3 result;
        float angle = controller.transform.rotation.eulerAngles.z * Mathf.PI / 180.0f;

        float cosAngle = Mathf.Cos(angle);
        float sinAngle = Mathf.Sin(angle);
        result.y = inputPos.y * cosAngle + inputPos.x * sinAngle;
        result.x = -inputPos.y * sinAngle + inputPos.x * cosAngle;
        result.z = inputPos.z;
        return result;
    }
    /// <summary>
    /// Derives the sprite size from the circle scale, then places the handles. At scale 0.67 the
    /// size is 2, so with cornerIcoShift 0.5 the corners sit at (±1.5, ±1.5) before rotation. The
    /// edge lines sit 1.5 from the centre and are stretched to the size.
    /// </summary>
    void UpdateView()
    {
        Vector3 position = controller.circle.transform.position;
        float sizeScale = controller.circle.transform.localScale.x / 0.335f;

        sr.size = new Vector2(sizeScale, sizeScale);

        controller.corners.ldown.transform.position = position + ByRotate(new Vector3(-sr.size.x / 2.0f - controller.cornerIcoShift, -sr.size.y / 2.0f - controller.cornerIcoShift, 0));
        controller.corners.lup.transform.position = position + ByRotate(new Vector3(-sr.size.x / 2.0f - controller.cornerIcoShift, sr.size.y / 2.0f + controller.cornerIcoShift, 0));
        controller.corners.rup.transform.position = position + ByRotate(new Vector3(sr.size.x / 2.0f + controller.cornerIcoShift, sr.size.y / 2.0f + controller.cornerIcoShift, 0));
        controller.corners.rdown.transform.position = position + ByRotate(new Vector3(sr.size.x / 2.0f + controller.cornerIcoShift, -sr.size.y / 2.0f - controller.cornerIcoShift, 0));

        SpriteRenderer sprite;

        controller.lines.down.transform.position = position + ByRotate(new Vector3(0, -sr.size.y / 2.0f - controller.cornerIcoShift, 0));
        sprite = controller.lines.down.GetComponent<SpriteRenderer>();
        sprite.size = new Vector3(sr.size.x, sprite.size.y);

        controller.lines.up.transform.position = position + ByRotate(new Vector3(0, sr.size.y / 2.0f + controller.cornerIcoShift, 0));
        sprite = controller.lines.up.GetComponent<SpriteRenderer>();
        sprite.size = new Vector3(sr.size.x, sprite.size.y);


        controller.lines.right.transform.position = position + ByRotate(new Vector3(sr.size.x / 2.0f + controller.cornerIcoShift, 0, 0));
        sprite = controller.lines.right.GetComponent<SpriteRenderer>();
        sprite.size = new Vector3(sr.size.y, sprite.size.y);

        controller.lines.left.transform.position = position + ByRotate(new Vector3(-sr.size.x / 2.0f - controller.cornerIcoShift, 0, 0));
        sprite = controller.lines.left.GetComponent<SpriteRenderer>();
        sprite.size = new Vector3(sr.size.y, sprite.size.y);

    }
    /// <summary>
    /// Inverse of ByRotate, using the circle child's angle: it maps a world vector into the
    /// circle's unrotated frame. At 90 degrees, (1,0) becomes (0,-1).
    /// </summary>
    Vector2 GetPositionByRotate(Vector2 inputPos)
    {
        Vector2 result;
        float angle = controller.circle.transform.rotation.eulerAngles.z * Mathf.PI / 180.0f;

        float cosAngle = Mathf.Cos(angle);
        float sinAngle = Mathf.Sin(angle);
        result.x = inputPos.x * cosAngle + inputPos.y * sinAngle;
        result.y = -inputPos.x * sinAngle + inputPos.y * cosAngle;
        return result;
    }
    /// <summary>
    /// Mass grows with area. Scale 0.67 gives radius 0.335 and a mass of π × 0.335² × 1.14 ≈ 0.40.
    /// </summary>
    void UpdateMass()
    {
        float r = controller.circle.transform.localScale.x / 2.0f;
        rigidBody.mass = Mathf.PI * r * r * 1.14f;
    }
    /// <summary>
    /// Only the larger of the two corrected deltas is used, so the circle stays round. The scale
    /// grows by 0.3 of that delta and is clamped at minScaleSize. Example: a corrected delta of
    /// (0.5, 0.1) picks x and adds 0.15 to both scale axes.
    /// </summary>
    void Scale(Vector2 position)
    {
        float deltaX = position.x * correction.x;
        float deltaY = position.y * correction.y;
        bool moveX = Mathf.Abs(deltaX) > Mathf.Abs(deltaY);

        Vector2 sizeRect = new Vector2(sr.size.x + deltaX, sr.size.y + deltaY);
        if (sizeRect.x < controller.minScaleSize) { sizeRect.x = controller.minScaleSize; }
        if (sizeRect.y < controller.minScaleSize) { sizeRect.y = controller.minScaleSize; }
        if (moveX)
        { sizeRect.y = sizeRect.x; }
        else
        { sizeRect.x = sizeRect.y; }
        sr.size = sizeRect;

        Vector3 sizeCircle = controller.circle.transform.localScale;
        if (moveX)
        {
            sizeCircle.x += deltaX * 0.3f;
            sizeCircle.y += deltaX * 0.3f;
        }
        else
        {
            sizeCircle.x += deltaY * 0.3f;
            sizeCircle.y += deltaY * 0.3f;
        }
        if (sizeCircle.x < controller.minScaleSize) { sizeCircle.x = controller.minScaleSize; }
        if (sizeCircle.y < controller.minScaleSize) { sizeCircle.y = controller.minScaleSize; }
        controller.circle.transform.localScale = sizeCircle;

        UpdateView();

        UpdateMass();
    }

    /// <summary>
    /// Returns the sign of each axis of the pointer's offset from the circle centre, in the
    /// circle's frame. A zero offset counts as positive.
    /// </summary>
    Vector2 CornerCorrection(Vector3 position)
    {
        Vector2 pos = GetPositionByRotate(position - controller.circle.transform.position);
        position.x = pos.x < 0 ? -1 : 1;
        position.y = pos.y < 0 ? -1 : 1;
        return position;
    }

    /// <summary>
    /// Order matters here. sr and rigidBody must be cached before UpdateView and UpdateMass run,
    /// and lastInputPosition is taken in the rotated frame to match OnInputMove.
    /// </summary>
    override public void Start(FigureSM fsm)
    {
        base.Start(fsm);

        controller = fsm.GetComponent<CircleController>();
        sr = controller.circle.GetComponent<SpriteRenderer>();

        SetSelectedView();

        lastInputPosition = GetPositionByRotate(InputSystem.instance.curPosition);

        rigidBody = controller.circle.GetComponent<Rigidbody2D>();

        correction = CornerCorrection(InputSystem.instance.curPosition);

        UpdateView();
        UpdateMass();

        // Fills the controller's cache, which Stop reconnects through EnableConnectionts.
        controller.DisableConnectionts();
    }
    override public void Stop()
    {
        controller.EnableConnectionts();
    }
    override public void Update() { }
    /// <summary>
    /// A press on the body starts a move. A press on any other object restarts scaling with a fresh
    /// corner correction. A press on nothing deselects.
    /// </summary>
    override public void OnInputDown(GameObject go)
    {
        if (go != null)
        {
            if (go == controller.circle)
                controller.sm.NewState(new CircleMoveState());
            else
                controller.sm.NewState(new CircleScaleState());
        }
        else
        {
            controller.sm.NewState(new CircleUnselectedState());
        }
    }
    /// <summary>
    /// Every release ends scaling in CircleSelectedState and records an undo step.
    /// </summary>
    override public void OnInputUp()
    {
        controller.sm.NewState(new CircleSelectedState());
        UndoneManager.Step();
    }
    override public void OnInputMove(Vector2 position)
    {
        position = GetPositionByRotate(position);

        Vector2 delta = position - lastInputPosition;
        lastInputPosition = position;
        Scale(delta);
    }
}
