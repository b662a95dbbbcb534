/*
 * Selected state for a static figure. Start subscribes to trash-click and reset-selection events,
 * announces the selection, and shows the body and raises it in z order. A press on the body starts
 * dragging, a press on nothing deselects, and a press on any other object leaves the figure
 * selected. Stop removes both subscriptions and announces the unselect.
 */
using UnityEngine;
using DG.Tweening;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class StaticSelected : FigureState
{
    private StaticController controller;

    public StaticSelected()
    {
    }

    private void SetSelectedView()
    {
        controller.sFigure.SetActive(true);
        ZOrder.instance.UpInZOrder(controller.gameObject);
    }

    /// <summary>
    /// Trash-button handler; it destroys the figure at frame end and reports a destroyed rectangle.
    /// </summary>
    private void OnDeleteClick(object arg)
    {
        if (controller != null)
        {
            GameObject.Destroy(controller.gameObject);
            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.rectangle);
        }
    }

    private void OnResetSeletion(object arg)
    {
        controller.sm.NewState(new StaticUnselected());
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);
        controller = fsm.GetComponent<StaticController>();

        EventManager.Subscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Subscribe(PlayObject.eResetSelections, OnResetSeletion);

        EventManager.SetEvent(eOnSeclectFigure, controller.gameObject);
        SetSelectedView();
    }

    public override void Stop()
    {
        EventManager.Unsubscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Unsubscribe(PlayObject.eResetSelections, OnResetSeletion);
        EventManager.SetEvent(eOnUnseclectFigure, controller.gameObject);
    }

    public override void Update()
    {

    }

    public override void OnInputDown(GameObject go)
    {
        if (go != null)
        {
            // A hit on some other object is ignored and the figure stays selected.
            if (go == controller.sFigure)
            {
                controller.sm.NewState(new StaticMove());
            }
        }
        else
        {
            controller.sm.NewState(new StaticUnselected());
        }
    }

    public override void OnInputUp()
    {

    }

    public override void OnInputMove(Vector2 position)
    {

    }
}
