/*
 * Shows a localized rule message for the current pack and level. On Start, unless the game began
 * from a hint, the first packData entry matching GameManager.curPack and curLevel sets the text
 * and opens the dialog after delayOnStart seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PackRules
{
    [SerializeField]
    public int pack;
    [SerializeField]
    public int level;
    [SerializeField]
    public string message;
}

public class PackRulesDialog : MonoBehaviour 
{
    [SerializeField]
    public PackRules[] packData;

    public Text textMessage;

    public float delayOnStart = 1f;

    public void Show(bool isShow)
    {
        GetComponent<Dialog>().Show(isShow);
    }

    private void StartShow()
    {
        Show(true);
    }

    void Start()
    {
        if (GameManager.startByHint) return;

        foreach (PackRules rule in packData)
        {
            if (GameManager.curPack == rule.pack && GameManager.curLevel == rule.level)
            {
                textMessage.text = LocalizationText.GetText(rule.message);
                // Invoke looks the method up by name, so StartShow must keep that name.
                Invoke("StartShow", delayOnStart);
                break;
            }
        }
    }
}
