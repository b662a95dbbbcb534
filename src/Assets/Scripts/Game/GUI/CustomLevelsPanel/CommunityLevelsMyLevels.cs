/*
 * Pages backwards through the level identifiers in CommunityLevels.myLevelsList, newest-last
 * first, and loads each entry for display. OnSelect rebuilds that list, starts at page 0 and
 * slides the first page in as a next page. Previous on the first page switches the sort type panel
 * through CustomLevelsSortTypePanel.OnSwitch(1) instead of paging. Unlike the other views, it does
 * not configure LevelsScrollBar or change the scrollbar and title panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommunityLevelsMyLevels : CommunityLevelsView
{
    private List<CustomLevelData> pageData;

    // current page
    private int levelFrom;
    private int levelTo;

    private int maxPageCount;

    private void PreparePageData()
    {
        // Indices run from the end of the list. With 7 entries and 15 per page, page 0 covers
        // 6..-8, which is clamped to 6..0.
        levelFrom = CommunityLevels.myLevelsList.Count - 1 - curPage * levelsPerPage;
        levelTo = levelFrom - (levelsPerPage - 1);
        // An empty list yields levelFrom -1, so no levels are loaded and the page is blank.
        if (levelTo < 0) levelTo = 0;

        pageData = new List<CustomLevelData>();
        for (int i = levelFrom; i >= levelTo; i--)
        {
            pageData.Add(CommunityLevels.Load(CommunityLevels.myLevelsList[i]));
        }
    }

    private void UpdateButtons()
    {
        CommunityLevelsPageController.instance.next.interactable = true;
        // Previous is turned off only on page 0.
        CommunityLevelsPageController.instance.prev.interactable = true;

        if (curPage >= maxPageCount - 1)
            CommunityLevelsPageController.instance.next.interactable = false;

        if (curPage == 0)
            CommunityLevelsPageController.instance.prev.interactable = false;
    }

    enum PageType { current, next, prev }

    private void UpdateView(PageType type)
    {
        UpdateButtons();

        switch(type)
        {
            case PageType.current:
                CommunityLevelsPageController.instance.UpdateCurPage(pageData);
                break;

            case PageType.next:
                CommunityLevelsPageController.instance.UpdateNextPage(pageData);
                CommunityLevelsPageController.instance.ShowNextPage();
                break;

            case PageType.prev:
                CommunityLevelsPageController.instance.UpdatePrevPage(pageData);
                CommunityLevelsPageController.instance.ShowPrevPage();
                break;
                
        }
    }

    public override void OnSelect()
    {
        // The list must be rebuilt before its Count feeds the page calculation below.
        CommunityLevels.CreateMyLevelsList();
        curPage = 0;
        // Rounds up: 7 entries at 15 per page gives 0 plus 1, so 1 page.
        maxPageCount = CommunityLevels.myLevelsList.Count / levelsPerPage;
        if (CommunityLevels.myLevelsList.Count % levelsPerPage != 0) maxPageCount++;
        
        PreparePageData();
        UpdateView(PageType.next);
    }

    public override void OnNext()
    {
        if (curPage < maxPageCount - 1)
        {
            curPage++;
            PreparePageData();
            UpdateView(PageType.next);
        }
    }

    public override void OnPrev()
    {
        if (curPage > 0)
        {
            curPage--;
            PreparePageData();
            UpdateView(PageType.prev);
        }
        else
        {
            // Previous on the first page switches the sort type panel instead of moving to another
            // page.
            CustomLevelsSortTypePanel.instance.OnSwitch(1);
        }
    }

}
