/*
 * Slides this RectTransform's x to a show or hide position. The left or right pair is chosen from
 * PlayerData.leftSideBar at each call, so a side change takes effect on the next move.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PanelMove : MonoBehaviour 
{
	public float hidePositionLeft;
	public float showPositionLeft;

	public float hidePositionRight;
	public float showPositionRight;

	public float duration = 0.3f;

	public void Hide()
	{
		if (PlayerData.leftSideBar.val)
			GetComponent<RectTransform>().DOAnchorPosX(hidePositionLeft, duration);
		else
			GetComponent<RectTransform>().DOAnchorPosX(hidePositionRight, duration);
	}

	public void Show()
	{
		if (PlayerData.leftSideBar.val) 
			GetComponent<RectTransform>().DOAnchorPosX(showPositionLeft, duration);
		else
			GetComponent<RectTransform>().DOAnchorPosX(showPositionRight, duration);
    }
}
