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

        foreach (PackRules pack in packData)
        {
            if (GameManager.curPack == pack.pack && GameManager.curLevel == pack.level)
            {
                textMessage.text = LocalizationText.GetText(pack.message);
                Invoke("StartShow", delayOnStart);
                break;
            }
        }
    }
}
