/*
 * Drag state for a circle. It records the pointer relative to the camera on entry and moves the
 * figure by each pointer delta. On release it either deletes the figure over the trash button or
 * hands it to CircleSelectedState. While the state is active the circle sprite is lifted to
 * sorting order 5, and Stop restores the saved order.
 */
using UnityEngine;


public class CircleMoveState : FigureState
{
    private CircleController controller;

    private Vector2 lastInputPosition;

    /// <summary>
    /// Sorting order saved by LiftOrderInLayer and written back by RestoreOrderInLayer.
    /// </summary>
    int orderInLayer;

    void Move(Vector2 position)
    {
        controller.gameObject.transform.position += (Vector3)position;
        // The camera offset is added back so the trash check receives a world position.
        TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position);
    }

    void SetMoveView()
    {
        controller.corners.ldown.SetActive(false);
        controller.corners.lup.SetActive(false);
        controller.corners.rdown.SetActive(false);
        controller.corners.rup.SetActive(false);
        controller.corners.ldown.GetComponent<CircleCorner>().Highlight(false);
        controller.corners.lup.GetComponent<CircleCorner>().Highlight(false);
        controller.corners.rdown.GetComponent<CircleCorner>().Highlight(false);
        controller.corners.rup.GetComponent<CircleCorner>().Highlight(false);

        controller.lines.down.SetActive(false);
        controller.lines.up.SetActive(false);
        controller.lines.left.SetActive(false);
        controller.lines.right.SetActive(false);

        controller.circle.SetActive(true);
        controller.highlight.DoHighlight(true);

        ZOrder.instance.UpInZOrder(controller.gameObject);
    }
    void LiftOrderInLayer()
    {
        orderInLayer = controller.circle.GetComponent<SpriteRenderer>().sortingOrder;
        controller.circle.GetComponent<SpriteRenderer>().sortingOrder = 5;
    }
    /// <summary>
    /// Null checks let this run even after the figure's objects are gone.
    /// </summary>
    void RestoreOrderInLayer()
    {
        if (controller != null && controller.circle != null)
        {
            var spriteRenderer = controller.circle.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.sortingOrder = orderInLayer;
            }
        }
    }

    override public void Start(FigureSM fsm)
    {
        base.Start(fsm);

        controller = fsm.GetComponent<CircleController>();

        SetMoveView();

        // Pointer positions are kept relative to the camera position, so each move delta is
        // measured in that frame.
        lastInputPosition = InputSystem.instance.curPosition - (Vector2)CameraScale.instance.transform.position;

        LiftOrderInLayer();
    }
    override public void Stop()
    {
        controller.highlight.DoHighlight(false);

        RestoreOrderInLayer();
    }
    override public void Update() { }

    override public void OnInputDown(GameObject go) { }
    /// <summary>
    /// A release over the trash removes the bolts first, then the figure, and reports it as a
    /// destroyed circle. Otherwise the figure becomes selected. Both paths record an undo step.
    /// </summary>
    override public void OnInputUp()
    {

        if (!TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position))
        {
            controller.sm.NewState(new CircleSelectedState());
        }
        else
        {
            controller.DestroyConnections();
            GameObject.DestroyImmediate(controller.gameObject);

            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.circle);

            TrashButton.instance.RestoreSize();
        }

        UndoneManager.Step();
    }
    override public void OnInputMove(Vector2 position)
    {

        // Example: with the camera at (2,0), a stored position of (1,1) and the pointer now at
        // (3.5,1), the new stored position is (1.5,1) and the figure moves by (0.5,0).
        position = position - (Vector2)CameraScale.instance.transform.position;

        Vector2 delta = position - lastInputPosition;
        lastInputPosition = position;
        Move(delta);
    }
}
