/*
 * Fades a rotate handle's sprite over 0.3 seconds with DOTween: fully opaque when highlighted,
 * 0.43 alpha otherwise. The renderer is cached in Start.
 */
using UnityEngine;
using DG.Tweening;

public class RotateIcon : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    public RotateIcon()
    {
    }

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Highlight(bool ligth)
    {
        if (ligth)
        {
            spriteRenderer.DOFade(1.00f, 0.30f);
        }
        else
        {
            spriteRenderer.DOFade(0.43f, 0.30f);
        }
    }
}
