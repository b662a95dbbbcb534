/*
 * Tweens this RectTransform's anchored position to positionOne when Move gets 0 and to positionTwo
 * for any other value, using duration and ease.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ImageMove : MonoBehaviour 
{
	public Vector2 positionOne;
	public Vector2 positionTwo;
	public float duration = 0.3f;
	public Ease ease = Ease.InOutQuad;

	private RectTransform rectTransform;

	public void Move(int position)
	{
		rectTransform.DOAnchorPos(position == 0 ? positionOne : positionTwo, duration).SetEase(ease);
	}

	void Start ()  
	{
		rectTransform = GetComponent<RectTransform>();
	}
}
