/*
 * Toggles gear mode from a button, keeping the on and off visuals and GameController.gearMode in
 * step and showing a balloon message. Unselecting a figure turns gear mode off unless lockMode is
 * set, and the message appears only if the mode was on.
 */
using UnityEngine;
using UnityEngine.UI;

public class GearMode : Singleton<GearMode>
{
    public GameObject gearModeOn;
    public GameObject gearModeOff;
    public bool lockMode = false;

    void Start()
    {
        // Every start begins with gear mode off.
        SetMode(false);
        GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
        EventManager.Subscribe(FigureState.eOnUnseclectFigure, OnResetSelection);
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(FigureState.eOnUnseclectFigure, OnResetSelection);
    }

    private void OnResetSelection(object arg)
    {
        if (lockMode == true) return;

        if (GameController.gearMode == true) BaloonMessage.Show("Gear Mode - Off");
        SetMode(false);
    }

    private void OnClick()
    {
        SetMode(!GameController.gearMode);
        BaloonMessage.Show(GameController.gearMode ? "Gear Mode - On" : "Gear Mode - Off");
    }

    private void SetMode(bool isOn)
    {
        gearModeOn.SetActive(isOn);
        gearModeOff.SetActive(!isOn);
        GameController.gearMode = isOn;
    }
}
