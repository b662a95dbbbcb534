/*
 * Idle selected state: handles and edge lines are shown unhighlighted, and the figure listens for
 * the trash button and reset-selection events. Presses route to moving, scaling or deselecting.
 * Start and Stop raise the select and unselect events and keep controller.isSelected in step.
 */
using UnityEngine;


public class CircleSelectedState : FigureState
{
    private CircleController controller;

    void SetSelectedView()
    {
        controller.corners.ldown.SetActive(true);
        controller.corners.lup.SetActive(true);
        controller.corners.rdown.SetActive(true);
        controller.corners.rup.SetActive(true);

        controller.corners.ldown.GetComponent<CircleCorner>().Highlight(false);
        controller.corners.lup.GetComponent<CircleCorner>().Highlight(false);
        controller.corners.rdown.GetComponent<CircleCorner>().Highlight(false);
        controller.corners.rup.GetComponent<CircleCorner>().Highlight(false);

        controller.lines.down.SetActive(true);
        controller.lines.up.SetActive(true);
        controller.lines.left.SetActive(true);
        controller.lines.right.SetActive(true);

        controller.circle.SetActive(true);

        ZOrder.instance.UpInZOrder(controller.gameObject);
    }

    /// <summary>
    /// Removes the bolts before the figure, then reports a destroyed circle and records an undo
    /// step.
    /// </summary>
    void OnDeleteClick(System.Object arg)//обработка нажатия кнопки "Удалить"
    {
        if (controller != null)
        {
            controller.DestroyConnections();
            GameObject.DestroyImmediate(controller.gameObject);

            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.circle);

            UndoneManager.Step();
        }
    }

    /// <summary>
    /// A reset-selection event from PlayObject drops the figure back to the unselected state.
    /// </summary>
    void OnResetSeletion(System.Object arg)
    {
        controller.sm.NewState(new CircleUnselectedState());
    }

    /// <summary>
    /// The subscriptions made here are removed in Stop. Reconect refreshes the bolt connections
    /// once the figure is selected.
    /// </summary>
    override public void Start(FigureSM fsm)
    {
        base.Start(fsm);

        controller = fsm.GetComponent<CircleController>();

        EventManager.Subscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Subscribe(PlayObject.eResetSelections, OnResetSeletion);
        EventManager.SetEvent(FigureState.eOnSeclectFigure, controller.gameObject);

        controller.isSelected = true;

        SetSelectedView();

        controller.Reconect();
    }
    override public void Stop()
    {
        EventManager.Unsubscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Unsubscribe(PlayObject.eResetSelections, OnResetSeletion);
        EventManager.SetEvent(FigureState.eOnUnseclectFigure, controller.gameObject);

        controller.isSelected = false;
    }
    override public void Update() { }
    /// <summary>
    /// Same routing as CircleScaleState: a press on the body moves, a press on any other object
    /// such as a corner scales, and a press on nothing deselects.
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
    override public void OnInputUp() { }
    override public void OnInputMove(Vector2 position) { }
}
