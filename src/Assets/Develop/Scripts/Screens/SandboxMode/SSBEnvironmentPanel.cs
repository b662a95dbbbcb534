/*
 * Builds environment objects in sandbox mode. While enabled, it follows select and unselect events
 * to keep selectedFigure current. Each button passes the matching ObjectBuilder prefab, layer 0
 * and the selected figure to Build, then fires eResetSelections. Because the reset comes after the
 * build, Build gets the selection that was current when the button was clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SSBEnvironmentPanel : MonoBehaviour {
    /// <summary>
    /// The layer index passed to every build here; Unity's default layer is 0.
    /// </summary>
    public const int defaultLayer = 0;

    /// <summary>
    /// Public, so it appears in the Inspector, but the select and unselect handlers overwrite it
    /// while the panel is enabled.
    /// </summary>
    public GameObject selectedFigure;

    private void OnSeclectFigure(object arg) {
        // A non-GameObject argument makes the cast throw, while null passes through and means no
        // selection.
        selectedFigure = (GameObject)arg;
    }

    private void OnUnseclectFigure(object arg) {
        selectedFigure = null;
    }

    public void OnDynamicGlass() {
        // Build runs before the reset, so it still receives the current selection.
        ObjectBuilder.instance.Build(ObjectBuilder.instance.dynamicGlass, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnDynamicRing() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.dynamicRing, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnStaticRectangle() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.staticRectangle, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnStaticCircle() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.staticCircle, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnStaticTriangle() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.staticTriangle, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnDynamicRectangle() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.dynamicRectangle, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnDynamicCircle() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.dynamicCircle, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnOrangeRectangle() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.orangeRectangle, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnOrangeCircle() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.orangeCircle, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    public void OnWater() {
        ObjectBuilder.instance.Build(ObjectBuilder.instance.waterZone, defaultLayer, selectedFigure);
        EventManager.SetEvent(PlayObject.eResetSelections, null);
    }

    /// <summary>
    /// The subscription lasts only while the panel is enabled, so selections made while it is
    /// disabled are not tracked.
    /// </summary>
    void OnEnable() {
        EventManager.Subscribe(FigureState.eOnSeclectFigure, OnSeclectFigure);
        EventManager.Subscribe(FigureState.eOnUnseclectFigure, OnUnseclectFigure);
    }

    void OnDisable() {
        EventManager.Unsubscribe(FigureState.eOnSeclectFigure, OnSeclectFigure);
        EventManager.Unsubscribe(FigureState.eOnUnseclectFigure, OnUnseclectFigure);
    }
}
