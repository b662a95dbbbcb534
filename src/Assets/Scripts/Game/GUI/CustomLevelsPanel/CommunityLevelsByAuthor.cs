/*
 * Lists the authors in CommunityLevels.autorList as pages of CLShortData entries and hands them to
 * CommunityLevelsPageController. The static sCurPage keeps the last page shown across selections.
 * On reselection, OnSelect rebuilds the author list and returns to that page, clamped to none.
 * Each page turn rebuilds pageData and then slides the page controller to the next or previous
 * page.
 */
using UnityEngine;
using System.Collections.Generic;


public class CommunityLevelsByAuthor : CommunityLevelsView
{
    private List<CLShortData> pageData;
    /// <summary>
    /// Shared by every instance and kept between selections. UpdateView writes it after each view
    /// change.
    /// </summary>
    private static int sCurPage = 0;

    private int maxPageCount;

    private void PreparePageData()
    {
        pageData = new List<CLShortData>();

        // Copies forward from curPage * levelsPerPage. It stops at 15 entries, which matches the
        // 15 slots that the page controller fills, or at the end of the list.
        int start = curPage * levelsPerPage;
        for (int i = 0; i < 15; i++)
        {
            if (start + i >= CommunityLevels.autorList.Count)
            {
                break;
            }
            pageData.Add( CommunityLevels.autorList[i+start] );
        }
    }

    private void UpdateButtons()
    {
        CommunityLevelsPageController.instance.next.interactable = true;
        CommunityLevelsPageController.instance.prev.interactable = true;

        // Both buttons start enabled and are then turned off at the last and first page.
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
        // Remembers the page so that the next OnSelect reopens it.
        sCurPage = curPage;
    }

    public override void OnSelect()
    {
        // Restores the stored page before the list is rebuilt. If the list has shrunk, this page
        // may lie beyond the new maxPageCount.
        curPage = sCurPage;
        // Rebuilds the list first, so that the page count and page data reflect its current
        // contents.
        CommunityLevels.CreateAuthorList();
        maxPageCount = CommunityLevels.autorList.Count / levelsPerPage;
        if (CommunityLevels.autorList.Count % levelsPerPage != 0) maxPageCount++;
        LevelsScrollBar.instance.Config(maxPageCount, curPage);
        PreparePageData();

        // The current page is filled in place with no slide.
        UpdateView(PageType.current);

        CommunityLevelsPageController.instance.scrollbar.SetActive(false);
        CommunityLevelsPageController.instance.titlePanel.SetActive(false);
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
    }

    public override void OnNewPage(int page)
    {
        // The slide direction follows the requested page. An equal page counts as a move back.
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

}
