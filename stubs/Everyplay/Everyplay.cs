// Stand-in for the Everyplay replay SDK: records whether a recording runs or was made; shows nothing.
public static class Everyplay
{
  static bool recording;
  static bool hasRecording;

  public static bool IsRecordingSupported()
  {
    return true;
  }

  public static bool IsRecording()
  {
    return recording;
  }

  public static void StartRecording()
  {
    recording = true;
  }

  public static void StopRecording()
  {
    if (recording) hasRecording = true;
    recording = false;
  }

  public static void PlayLastRecording()
  {
    UnityEngine.Debug.Log(hasRecording ? "Everyplay: playing the last recording" : "Everyplay: no recording to play");
  }

  public static void Show()
  {
    UnityEngine.Debug.Log("Everyplay: no replay page here");
  }
}
