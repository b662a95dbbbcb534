/*
 * A level-list icon that shows either an author summary or a single level. Clicking opens the
 * level in the custom level scene, or passes the author to the sort panel's fourth view and
 * switches to it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CustomLevelIco : MonoBehaviour
{
    public Text title;
    public Text subtitle;
    public GameObject doneMark;

    private CustomLevelData level;
    private CLShortData author;

    public void UpdateView(CLShortData data)
    {
        // Each UpdateView clears the other field, so a click acts on the latest binding.
        level = null;
        author = data;
        title.text = data.authorNick;
        subtitle.text = data.levels.Count.ToString();
        doneMark.SetActive(false);
    }

    public void UpdateView(CustomLevelData data)
    {
        level = data;
        author = null;
        title.text = data.levelName;
        subtitle.text = data.authorNick;
        doneMark.SetActive(CustomLevelPlayed.isDone(data.levelID));
    }

    void OnClick()
    {
        SoundManager.Button();
        if (level != null)
        {
            CustomLevelsManager.curLevel = level;
            CustomLevelsManager.fromEditor = false;
            SceneManager.LoadScene("CustomLevelScene");
        }
        else if (author != null)
        {
            // Index 3 is cast to the author-levels view, so the panel's views array must keep that
            // order.
            CustomLevelsSortTypePanel panel = CustomLevelsSortTypePanel.instance;
            ((CommunityLevelsAuthorLevels)panel.views[3]).data = author;
            panel.OnSwitch(3);
        }
    }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => { OnClick(); });
    }
}
