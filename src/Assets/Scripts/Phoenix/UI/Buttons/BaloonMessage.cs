/*
 * Shows a fading text message for showTime seconds; a new Show stops the pending wait so the
 * latest text stays up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BaloonMessage : Singleton<BaloonMessage>
{
	public float showTime = 1.5f;

	Text message;

	void Awake()
	{
		message = GetComponent<Text>();
	}

	public static void Show(string text)
	{
		instance.StopAllCoroutines();
		instance.StartCoroutine(instance.coShow(text));
	}

	IEnumerator coShow(string text)
	{
		message.text = text;
		message.DOFade(1f, 0.3f);

		yield return new WaitForSeconds(showTime);

		message.DOFade(0f, 0.5f).OnComplete
		(
			delegate()
			{
				// The text is cleared only if no newer message replaced it during the fade.
				if (message.text == text)
					message.text = string.Empty;
			}
		);
	}
}
