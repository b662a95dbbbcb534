/*
 * Base for paged level views; OnNewPage turns any page jump into one next or previous step.
 */
using UnityEngine;

public abstract class CommunityLevelsView : MonoBehaviour
{
    public int curPage;
    public int levelsPerPage = 15;

    public abstract void OnSelect();
    public abstract void OnNext();
    public abstract void OnPrev();

    public virtual void OnNewPage(int page)
    {
        if (page > curPage) OnNext();
        else if (page < curPage) OnPrev();
    }
}
