// Stand-in for Unity's engine: AudioSource records whether it plays (no sound here).
namespace UnityEngine
{
  public sealed class AudioSource : Behaviour
  {
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
  }
}
