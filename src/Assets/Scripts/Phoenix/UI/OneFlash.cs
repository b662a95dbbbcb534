/*
 * Each time the object is enabled, fades its image to the fade alpha and back to 0, each over
 * duration seconds, then deactivates itself so it can be enabled again for another flash.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OneFlash : MonoBehaviour 
{
	private Image image;
	public float duration = 0.2f;
	public float fade = 0.5f;

	void Awake()
	{
		image = GetComponent<Image>();
	}

	void Start () 
	{
		
	}

	void OnEnable()
	{
		Sequence s = DOTween.Sequence();
		s.Append (image.DOFade (fade, duration).SetEase (Ease.Linear));
		s.Append (image.DOFade (0, duration).SetEase (Ease.Linear));
		s.OnComplete (() => 
			{
				gameObject.SetActive(false);
			});
	}
}
