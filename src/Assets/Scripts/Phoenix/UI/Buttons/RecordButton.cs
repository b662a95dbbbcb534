/*
 * Record toggle button. A click starts or stops recording through EveryPlayController and tracks
 * the state in the static GameController.inRecord and hasRecord flags. The image turns red while
 * recording, white when idle and grey when not interactable. Stopping by click replays the last
 * recording 0.1 s later; Stop ends a recording without replaying it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RecordButton : Singleton<RecordButton>
{
	public Image image;

	private bool _interactable = false;

	private Button button;

	public bool interactable 
	{
		set 
		{
			// Until Awake has fetched the Button, setting this property changes nothing, including
			// the stored flag and the color.
			if (button != null) 
			{
				button.interactable = value;
				_interactable = value;

				if (value) 
				{
					image.color = Color.white;
				} 
				else 
				{
					image.color = Color.grey;
				}
			}
		}
	}

	private bool isOn
	{
		set 
		{
			if (value) 
			{
				image.color = Color.red;
			} 
			else 
			{
				image.color = Color.white;
			}
		}
	}

	void Awake()
	{
		button = GetComponent<Button>();
		interactable = false;
	}

	// Use this for initialization
	void Start () 
	{
	}

	public void Stop()
	{
		if (GameController.inRecord)
		{
			EveryPlayController.instance.StopRecord();
			GameController.inRecord = false;
			GameController.hasRecord = true;

			isOn = false;
		}
	}

	private void PlayRecord()
	{
		EveryPlayController.instance.PlayLastRecording();
	}

	IEnumerator coRecord()
	{
		GameController.inRecord = true;

		isOn = true;

		yield return 0;

		EveryPlayController.instance.StartRecord();
	}

	public void OnClick()
	{
		if (! GameController.inRecord) 
		{
			EveryPlayController.instance.StartRecord();

			GameController.inRecord = true;

			isOn = true;
		} 
		else 
		{
			EveryPlayController.instance.StopRecord();

			GameController.hasRecord = true;
			GameController.inRecord = false;

			isOn = false;

			// Invoke looks the method up by name, so PlayRecord must keep that name.
			Invoke("PlayRecord", 0.1f);
		}
	}
}
