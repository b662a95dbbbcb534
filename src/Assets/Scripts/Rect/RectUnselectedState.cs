/*
 * Idle state of a rectangle figure. Start hides every corner, edge line and rotate handle, keeps
 * the body visible in the highlight's unselected colour, and detaches the controller's OnInput
 * from the input event. A press on the rect body usually enters the move state. When the figure
 * has connections and group mode is on, the press instead wraps the body in a new complex figure,
 * unless one already holds it, and the state does not change.
 */
using UnityEngine;

public class RectUnselectedState : FigureState
{
    private RectController rc;

    public RectUnselectedState()
    {
    }

    /// <summary>
    /// Unlike the selected view, a null rect is logged here instead of being used.
    /// </summary>
    private void SetUnselectedView()
    {
        // corners
        rc.corners.ldown.SetActive(false);
        rc.corners.lup.SetActive(false);
        rc.corners.rdown.SetActive(false);
        rc.corners.rup.SetActive(false);
        rc.corners.ldown.GetComponent<RectCorner>().Highlight(false);
        rc.corners.lup.GetComponent<RectCorner>().Highlight(false);
        rc.corners.rdown.GetComponent<RectCorner>().Highlight(false);
        rc.corners.rup.GetComponent<RectCorner>().Highlight(false);

        // lines
        rc.lines.down.SetActive(false);
        rc.lines.up.SetActive(false);
        rc.lines.left.SetActive(false);
        rc.lines.right.SetActive(false);

        // rotate
        rc.rotate.ico.SetActive(false);
        rc.rotate.ico.GetComponent<RotateIcon>().Highlight(false);
        rc.rotate.line.SetActive(false);

        // rect
        if (rc.rect != null)
        {
            rc.rect.SetActive(true);
            rc.rect.GetComponent<SpriteRenderer>().color = rc.highlight.unselectedColor;
        }
        else
        {
            Debug.Log("Rect Error!");
        }
    }

    /// <summary>
    /// Connected means the controller's hm has external connections or the body carries a
    /// HingeJoint2D. A null hm returns false without checking the joint.
    /// </summary>
    private bool HaveConnections()
    {
        if (rc.hm == null)
        {
            return false;
        }
            
        if (rc.hm.ExtConnections.Count > 0)
        {
            return true;
        }

        if (rc.rect.GetComponent<HingeJoint2D>() != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only a hit on this figure's own rect body selects it; null and every other object are
    /// ignored.
    /// </summary>
    private bool CanSelect(GameObject go)
    {
        if (go == null)
        {
            return false;
        }

        if (go != rc.rect)
        {
            return false;    
        }
            
        return true;
    }

    /// <summary>
    /// Creates a complex object on the default layer at the body's position and has it enumerate
    /// the figure from there.
    /// </summary>
    private void BuildComplexFigre(GameObject go)
    {
        GameObject complexObject = ObjectBuilder.instance.Build(ObjectBuilder.instance.complexObject, Layers.DefaultLayer);
        complexObject.transform.position = go.transform.position;
        complexObject.GetComponent<ComplexController>().Enumerate(go);
    }

    /// <summary>
    /// Linear search over every ComplexController in the scene; returns the first one that reports
    /// holding go, or null if none does.
    /// </summary>
    private ComplexController FindComplexFigure(GameObject go)
    {
        ComplexController[] complexObjects = GameObject.FindObjectsOfType<ComplexController>();

        if (complexObjects != null && complexObjects.Length > 0)
        {
            foreach (var i in complexObjects)
            {
                if (i.HaveObject(go))
                {
                    return i;
                }
            }
        }

        return null;
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);
        rc = fsm.GetComponent<RectController>();

        if (rc.rect != null)
        {
            SetUnselectedView();
        }

        // Runs even when rect is null, so the controller stops receiving input events in this
        // state either way.
        EventManager.Unsubscribe(InputSystem.eOnInput, rc.OnInput);
    }

    public override void Stop()
    {

    }

    public override void Update()
    {

    }

    public override void OnInputDown(GameObject go)
    {
        if (CanSelect(go))
        {
            // Example: a connected figure in group mode with no existing complex gets a complex
            // built and stays unselected; a connected figure outside group mode, or an unconnected
            // one, starts moving.
            if (HaveConnections())
            {
                if (FigureCommon.GroupMode())
                {
                    if (FindComplexFigure(go) == null)
                    {
                        BuildComplexFigre(go);
                    }
                }
                else
                {
                    rc.sm.NewState(new RectMoveState());
                }

            }
            else
            {
                rc.sm.NewState(new RectMoveState());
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
