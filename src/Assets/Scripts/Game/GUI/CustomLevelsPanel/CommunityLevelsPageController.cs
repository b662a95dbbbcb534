/*
 * Drives a three-panel carousel for community level lists. One panel sits at prevPosition, one at
 * curPosition and one at nextPosition. Views fill the spare panel with UpdateNextPage or
 * UpdatePrevPage, then call ShowNextPage or ShowPrevPage. Those tween it into the centre, swap the
 * panel references and park the old centre panel on the far side. While a tween runs, both page
 * buttons are disabled and scrollLocked is true. When the tween ends, the buttons go back to the
 * states saved when the lock began. Awake must assign the panels before any update call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using DG.Tweening;

public class CommunityLevelsPageController : Singleton<CommunityLevelsPageController>
{
    public Button next;
    public Button prev;
    public GameObject scrollbar;
    /// <summary>
    /// These save the button states from just before a slide, so that unlocking can restore them.
    /// </summary>
    private bool isInteractableNext;
    private bool isInteractablePrev;

    /// <summary>
    /// Needs at least three entries, taken as previous, current and next in that order.
    /// </summary>
    public GameObject[] pages;

    public float duration = 0.3f;
    public GameObject titlePanel;

    public float curPosition;
    public float nextPosition;
    public float prevPosition;

    /// <summary>
    /// True while a slide is running. LockPageButtons sets and clears it.
    /// </summary>
    public bool scrollLocked;

    private GameObject prevPage;
    private GameObject nextPage;
    private GameObject curPage;

    void LockPageButtons( bool isLock )
    {
        if( isLock )
        {
            // The views call UpdateButtons before the slide starts, so the values saved here are
            // already those for the new page.
            isInteractableNext = next.interactable;
            isInteractablePrev = prev.interactable;

            next.interactable = false;
            prev.interactable = false;

        }
        else
        {
            next.interactable = isInteractableNext;
            prev.interactable = isInteractablePrev;
        }

        scrollLocked = isLock;
    }

    public void UpdateCurPage(List<CLShortData> pageData)
    {
        // Each panel must have at least 15 children. All 15 are hidden first, so a short page
        // leaves the unused slots hidden.
        for (int i = 0; i < 15; i++) curPage.transform.GetChild(i).gameObject.SetActive(false);

        // Lists longer than the panel's child count would throw in GetChild.
        for (int i = 0; i < pageData.Count; i++)
        {
            curPage.transform.GetChild(i).gameObject.SetActive(true);
            curPage.transform.GetChild(i).GetComponent<CustomLevelIco>().UpdateView(pageData[i]);
        }
    }


    public void UpdateNextPage(List<CLShortData> pageData)
    {
        for (int i = 0; i < 15; i++) nextPage.transform.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < pageData.Count; i++)
        {
            nextPage.transform.GetChild(i).gameObject.SetActive(true);
            nextPage.transform.GetChild(i).GetComponent<CustomLevelIco>().UpdateView(pageData[i]);
        }
    }

    public void UpdatePrevPage(List<CLShortData> pageData)
    {
        for (int i = 0; i < 15; i++) prevPage.transform.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < pageData.Count; i++)
        {
            prevPage.transform.GetChild(i).gameObject.SetActive(true);
            prevPage.transform.GetChild(i).GetComponent<CustomLevelIco>().UpdateView(pageData[i]);
        }
    }

    /// <summary>
    /// Overload for lists of levels. It works the same way as the CLShortData version.
    /// </summary>
    public void UpdateCurPage(List<CustomLevelData> pageData)
    {
        for (int i = 0; i < 15; i++) curPage.transform.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < pageData.Count; i++)
        {
            curPage.transform.GetChild(i).gameObject.SetActive(true);
            curPage.transform.GetChild(i).GetComponent<CustomLevelIco>().UpdateView(pageData[i]);
        }
    }


    public void UpdateNextPage(List<CustomLevelData> pageData)
    {
        for (int i = 0; i < 15; i++) nextPage.transform.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < pageData.Count; i++)
        {
            nextPage.transform.GetChild(i).gameObject.SetActive(true);
            nextPage.transform.GetChild(i).GetComponent<CustomLevelIco>().UpdateView(pageData[i]);
        }
    }

    public void UpdatePrevPage(List<CustomLevelData> pageData)
    {
        for (int i = 0; i < 15; i++) prevPage.transform.GetChild(i).gameObject.SetActive(false);

        for (int i = 0; i < pageData.Count; i++)
        {
            prevPage.transform.GetChild(i).gameObject.SetActive(true);
            prevPage.transform.GetChild(i).GetComponent<CustomLevelIco>().UpdateView(pageData[i]);
        }
    }

    public void ShowNextPage()
    {
        // The transform is captured before the swap, so the completion callback still moves the
        // panel that started in the centre.
        RectTransform curTransform = curPage.GetComponent<RectTransform>();
        LockPageButtons(true);
        // The centre panel moves out to the previous side while the next panel moves into the
        // centre over the same duration.
        curTransform.DOAnchorPosX(prevPosition, duration);
        nextPage.GetComponent<RectTransform>().DOAnchorPosX(curPosition, duration).OnComplete(() =>
        {
            // After the slide, the incoming panel becomes the current one. The outgoing one
            // becomes the next buffer and jumps to nextPosition without animation. The previous
            // panel is not touched.
            GameObject tmp = curPage;
            curPage = nextPage;
            nextPage = tmp;
            curTransform.anchoredPosition = new Vector2(nextPosition, curTransform.anchoredPosition.y);
            LockPageButtons(false);    
        });

    }

    public void ShowPrevPage()
    {
        RectTransform curTransform = curPage.GetComponent<RectTransform>();
        LockPageButtons(true);
        // This mirrors ShowNextPage: the centre panel exits toward the next side and the previous
        // panel comes in.
        curTransform.DOAnchorPosX(nextPosition, duration);
        prevPage.GetComponent<RectTransform>().DOAnchorPosX(curPosition, duration).OnComplete(() =>
        {
            GameObject tmp = curPage;
            curPage = prevPage;
            prevPage = tmp;
            // The old centre panel becomes the new previous buffer at prevPosition.
            curTransform.anchoredPosition = new Vector2(prevPosition, curTransform.anchoredPosition.y);
            LockPageButtons(false);
        });
    }
    void Awake()
    {
        // Sets up the rotation order that the Show methods later swap.
        prevPage = pages[0];
        curPage = pages[1];
        nextPage = pages[2];
    }

    void Start()
    {
    }

}
