/*
 * Handles the sandbox mechanism buttons. While enabled, it follows select and unselect events to
 * track the chosen figure. Each build button clears selections, announces the new build type, then
 * asks ObjectBuilder or MotorsManager to create the object. The trash button only raises an event.
 */
using UnityEngine;
public class SBPMechanismPanel : MonoBehaviour{

    private GameObject selectedFigure;

    /// <summary>
    /// The event argument must be a GameObject or null; any other type makes the cast throw.
    /// </summary>
    private void OnSeclectFigure(object arg) {
        selectedFigure = (GameObject)arg;
    }

    private void OnUnseclectFigure(object arg) {
        selectedFigure = null;
    }

    void OnEnable() {
        EventManager.Subscribe(FigureState.eOnSeclectFigure, OnSeclectFigure);
        EventManager.Subscribe(FigureState.eOnUnseclectFigure, OnUnseclectFigure);
    }

    void OnDisable() {
        EventManager.Unsubscribe(FigureState.eOnSeclectFigure, OnSeclectFigure);
        EventManager.Unsubscribe(FigureState.eOnUnseclectFigure, OnUnseclectFigure);
    }

    public void OnNewRectangle() {
        // Copied first, so Build receives the figure picked before the reset below, even if the
        // reset clears selectedFigure through an unselect event.
        GameObject pickedObject = selectedFigure;
        EventManager.SetEvent(PlayObject.eResetSelections, null);
        EventManager.SetEvent(BuildPanel.eOnNewBuildClick, BuildCounter.BuildObjectType.rectangle);
        ObjectBuilder.instance.Build(ObjectBuilder.instance.rectangleObject, Layers.SandboxLayer, pickedObject);
    }

    public void OnNewCircle() {
        GameObject pickedObject = selectedFigure;
        EventManager.SetEvent(PlayObject.eResetSelections, null);
        EventManager.SetEvent(BuildPanel.eOnNewBuildClick, BuildCounter.BuildObjectType.circle);
        ObjectBuilder.instance.Build(ObjectBuilder.instance.circleObject, Layers.SandboxLayer, pickedObject);
    }

    /// <summary>
    /// Pens and bolts go on the default layer and are built without the selected figure, unlike
    /// rectangles and circles, which go on the sandbox layer.
    /// </summary>
    public void OnNewPen() {
        EventManager.SetEvent(PlayObject.eResetSelections, null);
        EventManager.SetEvent(BuildPanel.eOnNewBuildClick, BuildCounter.BuildObjectType.pen);
        ObjectBuilder.instance.Build(ObjectBuilder.instance.penObject, Layers.DefaultLayer);
    }

    public void OnNewBolt() {
        EventManager.SetEvent(PlayObject.eResetSelections, null);
        EventManager.SetEvent(BuildPanel.eOnNewBuildClick, BuildCounter.BuildObjectType.bolt);
        ObjectBuilder.instance.Build(ObjectBuilder.instance.boltObject, Layers.DefaultLayer);
    }

    /// <summary>
    /// Motor creation goes through MotorsManager instead of ObjectBuilder.
    /// </summary>
    public void OnNewMotor() {
        EventManager.SetEvent(PlayObject.eResetSelections, null);
        EventManager.SetEvent(BuildPanel.eOnNewBuildClick, BuildCounter.BuildObjectType.motor);
        MotorsManager.instance.OnNewMotor();
    }

    public void OnTrash() {
        EventManager.SetEvent(BuildPanel.eOnTrashClick, null);
    }
}
