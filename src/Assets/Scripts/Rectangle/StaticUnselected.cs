/*
 * Idle state for a static figure. Start shows the body in the highlight's unselected colour. A
 * press on the body itself enters StaticMove, and presses on nothing or on other objects do
 * nothing.
 */
using UnityEngine;

public class StaticUnselected : FigureState
{
    private StaticController controller;

    public StaticUnselected()
    {
    }

    private void SetUnselectedView()
    {
        controller.sFigure.SetActive(true);
        controller.sFigure.GetComponent<SpriteRenderer>().color = controller.highlight.unselectedColor;
    }

    /// <summary>
    /// Only a hit on this figure's own body selects it; null and every other object return false.
    /// </summary>
    private bool CanSelect(GameObject go)
    {
        if (go == null)
        {
            return false;
        }

        if (go != controller.sFigure)
        {
            return false;    
        }
            
        return true;
    }

    /// <summary>
    /// Creates a complex object on the default layer at go's position and has it enumerate go.
    /// </summary>
    private void BuildComplexFigre(GameObject go)
    {
        GameObject complexObject = ObjectBuilder.instance.Build(ObjectBuilder.instance.complexObject, Layers.DefaultLayer);
        complexObject.transform.position = go.transform.position;
        complexObject.GetComponent<ComplexController>().Enumerate(go);
    }

    public override void Start(FigureSM fsm)
    {
        base.Start(fsm);
        controller = fsm.GetComponent<StaticController>();

        SetUnselectedView();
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
            controller.sm.NewState(new StaticMove());
        }
    }

    public override void OnInputUp()
    {

    }

    public override void OnInputMove(Vector2 position)
    {

    }
}
