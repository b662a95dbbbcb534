/*
 * Fades a corner handle's sprite to full opacity when highlighted, or to 0.43 alpha otherwise,
 * each over 0.3 seconds with DOTween.
 */
using UnityEngine;
using DG.Tweening;

public class CircleCorner : MonoBehaviour
{

    private SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Highlight(bool ligth)
    {
        if (ligth)
        {
            spriteRenderer.DOFade(1.0f, 0.3f);
        }
        else
        {
            spriteRenderer.DOFade(0.43f, 0.3f);
        }
    }
}
