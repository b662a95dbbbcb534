/*
 * Switches between community level views: button i selects view i and saves that choice to player
 * data. The page controller's next and prev buttons act on whichever view is current, and Start
 * restores the saved view.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomLevelsSortTypePanel : Singleton<CustomLevelsSortTypePanel>
{
    // LastFirst, ByAuthor, MyLevels, AuthorLevels; buttons[i] selects views[i]
    public CommunityLevelsView[] views;
    public Button[] buttons;
    public CommunityLevelsView curView;

    public void OnSwitch(int view)
    {
        curView = views[view];
        CommunityLevelsPageController.instance.titlePanel.SetActive(false);
        curView.OnSelect();
    }

    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // The index is copied per iteration so each listener captures its own value rather
            // than the shared loop variable.
            int view = i;
            buttons[i].onClick.AddListener(() => { SoundManager.Button(); PlayerData.communitySort.val = view; OnSwitch(view); });
        }
        CommunityLevelsPageController.instance.next.onClick.AddListener(() => { curView.OnNext(); });
        CommunityLevelsPageController.instance.prev.onClick.AddListener(() => { curView.OnPrev(); });
        OnSwitch(PlayerData.communitySort.val);
    }
}
