/*
 * Pages through the given author's levels from the newest entry in data.levels backwards, loading
 * each page's levels into a list. Page moves go to CommunityLevelsPageController, which fills a
 * spare page and slides it in. OnSelect must run first, because it resets curPage, computes
 * maxPageCount and fills the title panel with the author's data. Pressing previous on the first
 * page does not page back; it calls CustomLevelsSortTypePanel.OnSwitch(1) instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommunityLevelsAuthorLevels : CommunityLevelsView
{
    private List<CustomLevelData> pageData;

    public CLShortData data;

    // current page
    private int levelFrom;
    private int levelTo;

    private int maxPageCount;

    private void PreparePageData()
    {
        // Walks backwards from the last index. For example, with 20 levels and 15 per page, page 0
        // spans indices 19..5 and page 1 spans 4..-10, which is clamped to 4..0.
        levelFrom = data.levels.Count - 1 - curPage * levelsPerPage;
        levelTo = levelFrom - (levelsPerPage - 1);
        // An empty list gives levelFrom -1 and levelTo 0, so the loop is skipped and the page is
        // empty.
        if (levelTo < 0) levelTo = 0;

        pageData = new List<CustomLevelData>();
        for (int i = levelFrom; i >= levelTo; i--)
        {
            pageData.Add(CommunityLevels.Load(data.levels[i]));
        }
    }

    private void UpdateButtons()
    {
        // Previous stays enabled even on page 0, because OnPrev uses that press to leave this
        // view.
        CommunityLevelsPageController.instance.next.interactable = true;
        CommunityLevelsPageController.instance.prev.interactable = true;

        if (curPage >= maxPageCount - 1)
            CommunityLevelsPageController.instance.next.interactable = false;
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
    }

    public override void OnSelect()
    {
        curPage = 0;
        // This is a ceiling division: 20 levels at 15 per page gives 1 plus 1 for the remainder,
        // so 2 pages.
        maxPageCount = data.levels.Count / levelsPerPage;
        if (data.levels.Count % levelsPerPage != 0) maxPageCount++;
        LevelsScrollBar.instance.Config(maxPageCount, curPage);
        PreparePageData();

        // The first page slides in as a next page instead of replacing the current one in place.
        UpdateView(PageType.next);

        CommunityLevelsPageController.instance.scrollbar.SetActive(false);
        CommunityLevelsPageController.instance.titlePanel.GetComponent<TitlePanel>().AuthorShortData( data );
        CommunityLevelsPageController.instance.titlePanel.SetActive(true);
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
            // On the first page, previous switches the sort type panel instead of moving to
            // another page.
            CustomLevelsSortTypePanel.instance.OnSwitch(1);
        }
    }

    public override void OnNewPage(int page)
    {
        // The slide direction follows how the requested page compares to the current one. An equal
        // page slides in from the previous side.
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
