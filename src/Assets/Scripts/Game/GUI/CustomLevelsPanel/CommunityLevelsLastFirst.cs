/*
 * Shows community levels by number, newest first, from CommunityLevels.lastLevelNumber down to 1,
 * one page of loaded CustomLevelData at a time. The static sCurPage keeps the page across
 * reselection, and OnSelect reopens it in place. Each later page change rebuilds pageData and then
 * calls UpdateView. UpdateView refreshes the buttons, fills and slides the page controller's spare
 * page, stores the page and moves LevelsScrollBar. This view turns the scrollbar on and hides the
 * title panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommunityLevelsLastFirst : CommunityLevelsView
{
    private List<CustomLevelData> pageData;
    /// <summary>
    /// Shared across instances so that the list reopens on the last viewed page.
    /// </summary>
    private static int sCurPage = 0;

    // current page
    private int levelFrom;
    private int levelTo;

    private int maxPageCount;

    private void PreparePageData()
    {
        // Level numbers start at 1 here. For example, with lastLevelNumber 40 and 15 per page,
        // page 0 is 40..26, page 1 is 25..11, and page 2 is 10..-4, which is clamped to 10..1.
        levelFrom = CommunityLevels.lastLevelNumber - curPage * levelsPerPage;
        levelTo = levelFrom - (levelsPerPage - 1);
        // Clamps to 1, not 0, so that number 0 is never loaded.
        if (levelTo <= 0) levelTo = 1;

        pageData = new List<CustomLevelData>();
        for (int i = levelFrom; i >= levelTo; i--)
        {
            pageData.Add(CommunityLevels.Load(i));
        }
    }

    private void UpdateButtons()
    {
        CommunityLevelsPageController.instance.next.interactable = true;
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

        switch (type)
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
        sCurPage = curPage;
        // Keeps the scrollbar thumb in step when the page changes through the buttons. The null
        // check lets this run without a scrollbar instance.
        if (LevelsScrollBar.instance != null) LevelsScrollBar.instance.UpdateView(curPage);
    }

    public override void OnSelect()
    {
        curPage = sCurPage;
        // This is a ceiling division, so 40 levels at 15 per page gives 3 pages.
        maxPageCount = CommunityLevels.lastLevelNumber / levelsPerPage;
        if (CommunityLevels.lastLevelNumber % levelsPerPage != 0) maxPageCount++;
        LevelsScrollBar.instance.Config(maxPageCount, curPage);
        PreparePageData();

        // Reopening shows the stored page in place, with no slide.
        UpdateView(PageType.current);

        CommunityLevelsPageController.instance.scrollbar.SetActive(true);
        CommunityLevelsPageController.instance.titlePanel.SetActive(false);
    }

    public override void OnNewPage(int page)
    {
        Debug.Log("OnNewPage - " + page);
        // A jump from the scrollbar slides forward when the target page is higher and backward
        // otherwise.
        if (page > curPage)
        {
            curPage = page;
            PreparePageData();
            UpdateView(PageType.next);
        }
        else
        {
            curPage = page;
            PreparePageData();
            UpdateView(PageType.prev);
        }
    }

    public override void OnNext()
    {
        if (curPage < maxPageCount - 1)
        {
            curPage++;
            PreparePageData();
            UpdateView(PageType.next);
        }
        Debug.Log("OnNext - " + curPage);
    }

    public override void OnPrev()
    {
        if (curPage > 0)
        {
            curPage--;
            PreparePageData();
            UpdateView(PageType.prev);
        }
        Debug.Log("OnPrev - " + curPage);
    }

}
