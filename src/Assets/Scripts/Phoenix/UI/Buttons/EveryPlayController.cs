/*
 * Wraps the replay recorder: the record button works only when recording is supported, and start
 * or stop is ignored when recording is already in that state.
 */
using UnityEngine;

public class EveryPlayController : Singleton<EveryPlayController>
{
	public RecordButton recButton;

	void Start()
	{
		recButton.interactable = Everyplay.IsRecordingSupported();
	}

	public void StartRecord()
	{
		if (!Everyplay.IsRecording())
		{
			Everyplay.StartRecording();
		}
	}

	public void StopRecord()
	{
		if (Everyplay.IsRecording())
		{
			Everyplay.StopRecording();
		}
	}

	public void PlayLastRecording()
	{
		Everyplay.PlayLastRecording();
	}
}
