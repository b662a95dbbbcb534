/*
 * Toggles the global GameController.chainMode, shows the matching on or off graphic, and announces
 * the change with balloon messages. Turning it on requires a rectangle object that is currently
 * selected. Deselecting a figure turns the mode off unless lockMode is set. On the listed campaign
 * levels, outside sandbox and custom modes, the button destroys itself at startup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChainButton : Singleton<ChainButton>
{
    public GameObject chainModeOn;
    public GameObject chainModeOff;
    public bool lockMode = false;

    /// <summary>
    /// Campaign level numbers on which the button is removed.
    /// </summary>
    int[] lockInLevels = { 1, 2, 3, 4, 5, 6, 17, 19 };

    private bool isLock()
    {
        // Any sandbox or custom mode keeps the button, whatever the level number.
        if (GameController.instance.sandBoxMode ||
            GameController.instance.customLevelMode ||
            GameController.instance.customLevel)
            return false;

        foreach( int l in lockInLevels )
        {
            if (GameManager.curLevel == l) return true;
        }
        return false;
    }

    void Start()
    {
        if (isLock())
        {
            // Returning here skips the listener and event setup, so a removed button never
            // subscribes.
            DestroyImmediate(gameObject);
            return;
        }

        ChainMode(false);
        GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
        EventManager.Subscribe(FigureState.eOnUnseclectFigure, OnResetSelection);
    }

    void OnDestroy()
    {
        EventManager.Unsubscribe(FigureState.eOnUnseclectFigure, OnResetSelection);
    }

    private void OnResetSelection(object arg)
    {
        // While lockMode is set, deselecting a figure leaves chain mode as it is.
        if (lockMode == true) return;

        if (GameController.chainMode == true) BaloonMessage.Show("Chain Mode - Off");
        ChainMode(false);
    }

    private bool CanSetChainMode()
    {
        // Scans every SerializableObject in the scene. It returns true at the first rectangle
        // whose RectController reports being selected.
        SerializableObject[] serialedObjects = GameObject.FindObjectsOfType<SerializableObject>();
        foreach (SerializableObject so in serialedObjects)
        {
            if (so.type == SerializableObject.SerializebleType.rectangle)
            {
                RectController rt = so.GetComponent<RectController>();
                if (rt != null && rt.isSelected)
                {
                    return true;
                }
            }
        }
        return false;
    }


    private void OnClick()
    {
        if (GameController.chainMode)
        {
            ChainMode(false);
            BaloonMessage.Show("Chain Mode - Off");
        }
        else
        {
            if (CanSetChainMode())
            {
                ChainMode(true);
                BaloonMessage.Show("Chain Mode - On");
            }
            else
            {
                ErrorMessage.instance.ShowMessage("Chain mode: Make the first element of chain and select it!");
            }
        }
    }

    private void ChainMode(bool isOn)
    {
        chainModeOn.SetActive(isOn);
        chainModeOff.SetActive(!isOn);
        GameController.chainMode = isOn;
    }
}
