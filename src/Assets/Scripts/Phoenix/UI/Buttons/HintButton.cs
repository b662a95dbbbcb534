/*
 * Disables the hint button while play runs and re-enables it on stop, through the play and stop
 * button events.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintButton : MonoBehaviour 
{
	private Button button;

	public int[] noHitLevels;

	void OnStartPlay(object arg)
	{
		button.interactable = false;
	}

	void OnStopPlay(object arg)
	{
		button.interactable = true;
	}

	void Start () 
	{
		button = GetComponent<Button>();

		// The button is removed for levels listed in noHitLevels and for editor-launched scenes.
		// Destroy is deferred to the end of the frame, so the subscriptions below still run and
		// OnDestroy removes them.
		foreach(int lvl in noHitLevels) 
		{
			if (lvl == GameManager.curLevel) 
			{
				Destroy(gameObject);
			}
		}

		if (CustomLevelsManager.fromEditor) 
		{
			Destroy(gameObject);
		}

		EventManager.Subscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
		EventManager.Subscribe(StartPlayButton.eOnStopButton, OnStopPlay);
	}

	void OnDestroy()
	{
		EventManager.Unsubscribe(StartPlayButton.eOnPlayButton, OnStartPlay);
		EventManager.Unsubscribe(StartPlayButton.eOnStopButton, OnStopPlay);
	}
}
