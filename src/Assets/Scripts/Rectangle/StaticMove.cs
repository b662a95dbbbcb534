/*
 * Drag state for a static figure. Start highlights and shows the body, raises it in z order and
 * sorting order, and stores the input position relative to the camera. Each move adds the change
 * since the last position to the figure and lets the trash button react to the pointer. On release
 * the figure is destroyed and reported if it was dropped on the trash, otherwise it becomes
 * selected. Stop removes the highlight and restores the saved sorting order.
 */
using UnityEngine;

public class StaticMove : FigureState
{
    private StaticController controller;
    private Vector2 lastInputPosition;
    /// <summary>
    /// The sorting order saved before lifting; Stop restores it.
    /// </summary>
    private int orderInLayer;

    public StaticMove()
    {
    }

    private void LiftOrderInLayer()
    {
        orderInLayer = controller.sFigure.GetComponent<SpriteRenderer>().sortingOrder;

        // The order is fixed at 5 while dragging.
        controller.sFigure.GetComponent<SpriteRenderer>().sortingOrder = 5;
    }

    private void RestoreOrderInLayer()
    {
        controller.sFigure.GetComponent<SpriteRenderer>().sortingOrder = orderInLayer;
    }

    private void Move(Vector2 position)
    {
        controller.gameObject.transform.position += (Vector3)position;
        // The trash button gets the pointer in world terms: the camera position is added back to
        // the camera-relative lastInputPosition.
        TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position);
    }

    private void SetMoveView()
    {
        controller.sFigure.SetActive(true);
        controller.highlight.DoHighlight(true);
        ZOrder.instance.UpInZOrder(controller.gameObject);
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);
        controller = fsm.GetComponent<StaticController>();
        SetMoveView();
        lastInputPosition = InputSystem.instance.curPosition - (Vector2)CameraScale.instance.transform.position;

        LiftOrderInLayer();
    }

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
        if (!TrashButton.instance.OnTrashPosition(lastInputPosition + (Vector2)CameraScale.instance.transform.position))
        {
            controller.sm.NewState(new StaticSelected());
        }
        else
        {
            // Destroy takes effect at the end of the frame; the trash button is then shrunk back.
            GameObject.Destroy(controller.gameObject);
            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.rectangle);
            TrashButton.instance.RestoreSize();
        }
    }

    public override void OnInputMove(Vector2 position)
    {
        // Positions are kept relative to the camera. Example: camera at (10,0), input from (12,3)
        // to (13,5), relative (2,3) to (3,5), diff (1,2).
        position = position - (Vector2)CameraScale.instance.transform.position;

        Vector2 diff = position - lastInputPosition;

        lastInputPosition = position;

        Move(diff);
    }
}
