/*
 * Shows a text message with a half-second fade-in; Hide fades it out over half a second and then
 * clears the text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameMessage : Singleton<GameMessage> 
{
	Text message;

	// Use this for initialization
	void Start () 
	{
		message = GetComponent<Text>();

		message.text = string.Empty;
	}
	
	public void ShowMessage(string text)
	{
		message.text = text;
		// Running tweens are killed first, so a pending Hide fade cannot fade out or clear the new
		// text.
		message.DOKill();
		message.DOFade(1f, 0.5f);
	}

	public void Hide()
	{
		message.DOFade(0f, 0.5f).OnComplete
		(
			delegate()
			{
				message.text = string.Empty;
			}
		);
	}
}
