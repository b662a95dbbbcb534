/*
 * Resting state for a circle that is not selected: handles and edge lines are hidden, and only a
 * press on the circle body is acted on. That press normally starts a move. In group mode, a circle
 * with hinge connections is handed to a complex figure instead, and one is created if no existing
 * ComplexController holds it.
 */
using UnityEngine;


public class CircleUnselectedState : FigureState
{
    private CircleController controller;

    void SetUnselectedView()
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
    }

    /// <summary>
    /// True when the HingeManager lists external connections or the circle carries a HingeJoint2D.
    /// Always false when hm is null.
    /// </summary>
    bool HaveConnections()
    {
        if (controller.hm != null)
        {
            if (controller.hm.ExtConnections.Count > 0)
                return true;
            else
                if (controller.circle.GetComponent<HingeJoint2D>() != null)
                return true;
        }
        return false;
    }

    bool CanSelect(GameObject go)
    {
        if (go == null) { return false; }
        if (go != controller.circle) { return false; }
        return true;
    }

    void BuildComplexFigre(GameObject go)
    {
        // The new complex object is built on the default layer at the circle's position and is
        // given the circle through Enumerate.
        GameObject result = ObjectBuilder.instance .Build(ObjectBuilder.instance.complexObject, Layers.DefaultLayer);
        result.transform.position = go.transform.position;
        result.GetComponent<ComplexController>().Enumerate(go);
    }

    ComplexController FindComplexFigure(GameObject go)
    {
        // Scans every ComplexController in the scene and returns the first that reports holding
        // go, or null if none does.
        ComplexController[] complexControllers = MonoBehaviour.FindObjectsOfType<ComplexController>();
        if (complexControllers != null && complexControllers.Length > 0)
        {
            foreach(var item in complexControllers)
            {
                if (item.HaveObject(go))
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// A null fsm leaves the state uninitialised, with controller unset.
    /// </summary>
    override public void Start(FigureSM fsm)
    {
        if (fsm != null)
        {
            base.Start(fsm);
            controller = fsm.GetComponent<CircleController>();

            SetUnselectedView();
        }
    }
    override public void Stop() { }
    override public void Update() { }
    override public void OnInputDown(GameObject go)
    {
        if (CanSelect(go))
        {
            if (HaveConnections())
            {
                if (FigureCommon.GroupMode())
                {
                    // When a complex figure already holds the circle, nothing happens and the
                    // state does not change.
                    if (FindComplexFigure(go) == null)
                    {
                        BuildComplexFigre(go);
                    }
                }
                else controller.sm.NewState(new CircleMoveState());
            }
            else controller.sm.NewState(new CircleMoveState());
        }
    }
    override public void OnInputUp() { }
    override public void OnInputMove(Vector2 position) { }
}
