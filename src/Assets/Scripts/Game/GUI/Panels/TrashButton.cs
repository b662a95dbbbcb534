/*
 * Treats a square area around this object as a drop zone. While a dragged point is inside it, the
 * assigned trashObject grows to 1.5 times its captured scale, and it eases back when the point
 * leaves. onTrash records whether the zone is entered, so each crossing starts only one tween.
 */
using UnityEngine;
using DG.Tweening;

public class TrashButton : Singleton<TrashButton>
{
    private Vector3 startSize;
    private GameObject _trashObject;

    /// <summary>
    /// The half-width of the square hit zone, in world units.
    /// </summary>
    public float round = 1.0f;

    public bool checkLeftBar = true;

    private bool onTrash = false;     

    public GameObject trashObject
    {
        get
        {
            return _trashObject;
        }

        set
        {
            if (value != null)
            {
                // Captures the base scale when a new object is assigned. Assigning null keeps the
                // previous value.
                startSize = value.transform.localScale;
            }
            _trashObject = value;
        }
    }

    private bool OnRound(Vector2 point)
    {
        // This is a square test, not a circle. With round 1, the offset (0.8, -0.5) is inside and
        // (1.2, 0) is outside.
        return (Mathf.Abs(point.x) <= round && Mathf.Abs(point.y) <= round);
    }

    public bool isMyPosition(Vector2 position)
    {
        return OnRound(position - (Vector2)transform.position);
    }

    public bool OnTrashPosition(Vector2 position)
    {
        if (trashObject == null) return false;
        if (OnRound(position - (Vector2)transform.position))
        {
            // The tween starts only on the crossing into the zone, not on every call while the
            // point stays inside.
            if (onTrash == false)
            {
                trashObject.transform.DOScale(startSize * 1.5f, 0.3f).SetEase(Ease.OutBack);
                onTrash = true;
            }
        }
        else
        {
            if (onTrash == true)
            {
                trashObject.transform.DOScale(startSize, 0.3f).SetEase(Ease.InBack);
                onTrash = false;
            }
        }
        return onTrash;
    }

    public void RestoreSize()
    {
        if (trashObject != null) trashObject.transform.DOScale(startSize, 0.3f).SetEase(Ease.InBack);
        // Clears the state even with no trash object, so the next entry grows it again.
        onTrash = false;
    }

    void Awake()
    {
        if (checkLeftBar)
        {
            Vector3 position = transform.position;
            // Mirrors the button horizontally about x = 0 when the player has the side bar on the
            // left.
            if (PlayerData.leftSideBar.val) position.x *= -1;
            transform.position = position;
        }
    }
}
