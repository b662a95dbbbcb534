/*
 * Places a handle over the bar for the current page and turns clicks on the bar into page changes
 * on the current view.
 */
using UnityEngine;

public class LevelsScrollBar : Singleton<LevelsScrollBar>
{
    public RectTransform handle;
    private int pages;
    private int page;

    public void Config(int pages, int page)
    {
        this.pages = pages;
        UpdateView(page);
    }

    public void UpdateView(int page)
    {
        this.page = page;
        float width = GetComponent<RectTransform>().sizeDelta.x;
        // The handle is centred in its page's slice: a width of 300 with 3 pages puts page 0 at
        // -100 and page 1 at 0.
        float x = pages > 0 ? width * (page + 0.5f) / pages - width / 2 : 0f;
        handle.anchoredPosition = new Vector2(x, handle.anchoredPosition.y);
    }

    void Update()
    {
        // Only a fresh press counts, and only with at least two pages and scrolling unlocked.
        if (!Input.GetMouseButtonDown(0) || pages < 2 || CommunityLevelsPageController.instance.scrollLocked)
            return;

        Vector3[] corners = new Vector3[4];
        GetComponent<RectTransform>().GetWorldCorners(corners);
        Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (point.x < corners[0].x || point.x > corners[2].x || point.y < corners[0].y || point.y > corners[2].y)
            return;

        // The click's fraction along the bar picks the page, and the clamp keeps the right edge on
        // the last page.
        int newPage = Mathf.Clamp((int)((point.x - corners[0].x) / (corners[2].x - corners[0].x) * pages), 0, pages - 1);
        if (newPage != page)
            CustomLevelsSortTypePanel.instance.curView.OnNewPage(newPage);
    }
}
