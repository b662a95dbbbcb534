/*
 * Selected state of a rectangle figure. Start finds the RectController on the state machine's
 * object, subscribes to trash-click and reset-selection events, announces the selection, shows
 * every corner, edge line and rotate handle, reconnects and sets isSelected. Presses then pass the
 * figure on: the rect body leads to moving, or in chain or gear mode back to unselected while the
 * chain or gear controller takes the rect. The rotate icon leads to rotating, any other hit object
 * to scaling, and a press on nothing deselects. Stop removes both subscriptions, announces the
 * unselect and clears isSelected.
 */
using UnityEngine;
using DG.Tweening;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class RectSelectedState : FigureState
{
    /// <summary>
    /// Assigned in Start from the state machine's object, so OnDeleteClick's null check covers a
    /// click before Start.
    /// </summary>
    private RectController rc;

    public RectSelectedState()
    {
    }

    /// <summary>
    /// Shows every handle with the corner and rotate highlights turned off, then moves the figure
    /// up through ZOrder.
    /// </summary>
    private void SetSelectedView()
    {
        // corners
        rc.corners.ldown.SetActive(true);
        rc.corners.lup.SetActive(true);
        rc.corners.rdown.SetActive(true);
        rc.corners.rup.SetActive(true);
        rc.corners.ldown.GetComponent<RectCorner>().Highlight(false);
        rc.corners.lup.GetComponent<RectCorner>().Highlight(false);
        rc.corners.rdown.GetComponent<RectCorner>().Highlight(false);
        rc.corners.rup.GetComponent<RectCorner>().Highlight(false);

        // lines
        rc.lines.down.SetActive(true);
        rc.lines.up.SetActive(true);
        rc.lines.left.SetActive(true);
        rc.lines.right.SetActive(true);

        // rotate
        rc.rotate.ico.SetActive(true);
        rc.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
        rc.rotate.line.SetActive(true);

        // rect
        rc.rect.SetActive(true);

        ZOrder.instance.UpInZOrder(rc.gameObject);
    }

    /// <summary>
    /// Drops the figure's connections before destroying it immediately, then reports a destroyed
    /// rectangle to listeners and records an undo step.
    /// </summary>
    private void OnDeleteClick(object arg)
    {
        if (rc != null)
        {
            rc.DestroyConnections();
            GameObject.DestroyImmediate(rc.gameObject);
            EventManager.SetEvent(ObjectBuilder.eOnDestroyBuldObject, BuildCounter.BuildObjectType.rectangle);
            UndoneManager.Step();
        }
    }

    private void OnResetSeletion(object arg)
    {
        rc.sm.NewState(new RectUnselectedState());
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);
        rc = fsm.GetComponent<RectController>();

        // subscribe to events

        EventManager.Subscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Subscribe(PlayObject.eResetSelections, OnResetSeletion);

        // define state

        EventManager.SetEvent(eOnSeclectFigure, rc.gameObject);
        SetSelectedView();
        rc.Reconect();
        rc.isSelected = true;
    }

    public override void Stop()
    {
        EventManager.Unsubscribe(BuildPanel.eOnTrashClick, OnDeleteClick);
        EventManager.Unsubscribe(PlayObject.eResetSelections, OnResetSeletion);
        EventManager.SetEvent(eOnUnseclectFigure, rc.gameObject);
        rc.isSelected = false;
    }

    public override void Update()
    {

    }

    public override void OnInputDown(GameObject go)
    {
        if (go != null)
        {
            if (go == rc.rect)
            {
                // Chain and gear modes take precedence over moving. lockMode stays true only while
                // the figure is unselected and handed to the controller.
                if (GameController.chainMode && ChainController.instance != null)
                {
                    ChainButton.instance.lockMode = true;

                    rc.sm.NewState(new RectUnselectedState());
                    ChainController.instance.RectChain(rc);

                    ChainButton.instance.lockMode = false;
                }
                else if (GameController.gearMode && GearController.instance != null)
                {
                    GearMode.instance.lockMode = true;
                    
                    rc.sm.NewState(new RectUnselectedState());
                    GearController.instance.RectGear(rc);

                    GearMode.instance.lockMode = false;
                }
                else
                {                    
                    rc.sm.NewState(new RectMoveState());
                }
            }
            else if (go == rc.rotate.ico)
            {
                rc.sm.NewState(new RectRotateState());
            }
            else // corners
            {
                rc.sm.NewState(new RectScaleState());
            }
        }
        else
        {
            // A press that hit nothing deselects the figure.
            rc.sm.NewState(new RectUnselectedState());
        }
    }

    public override void OnInputUp()
    {

    }

    public override void OnInputMove(Vector2 position)
    {
        
    }
}
