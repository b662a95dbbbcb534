/*
 * Plays the game's sound effects and background music through AudioSource fields that are assigned
 * on the singleton instance. Each static effect method goes through PlaySound, which plays only
 * while the player's sound setting is on. Music goes through PlayMusik, which also checks the
 * separate music setting and starts on Start.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
  public enum MusikActionType
  {
    play,
    stop
  }

  public AudioSource musik;
  public AudioSource click;
  public AudioSource sandboxButton;
  public AudioSource photo;
  public AudioSource win;
  public AudioSource taskDone;
  public AudioSource moveStartButton;
  public AudioSource motor;

  public static AudioSource buttonClick
  {
    get
    {
      return instance.click;
    }
  }

  /// <summary>
  /// Write-only property: setting play starts the music if the music setting allows it, and setting
  /// stop stops it.
  /// </summary>
  public static MusikActionType mucikAction
  {
    set
    {
      instance.PlayMusik(value == MusikActionType.play);
    }
  }

  public static void PlaySound(AudioSource sound)
  {
    if (PlayerData.isSound.val)
    {
      sound.Play();
    }
  }

  public static void Button()
  {
    PlaySound(buttonClick);
  }

  public static void SandboxButton()
  {
    PlaySound(instance.sandboxButton);
  }

  public static void Photo()
  {
    PlaySound(instance.photo);
  }

  public static void Win()
  {
    PlaySound(instance.win);
  }

  public static void TaskDone()
  {
    PlaySound(instance.taskDone);
  }

  public static void MoveStartButton()
  {
    PlaySound(instance.moveStartButton);
  }

  /// <summary>
  /// Any positive speed starts the motor sound if sound is on; zero or a negative speed stops it
  /// whatever the setting.
  /// </summary>
  public static void MotorRun(float speed)
  {
    if (speed > 0)
    {
      PlaySound(instance.motor);
    }
    else
    {
      instance.motor.Stop();
    }
  }

  public void PlayMusik(bool isPlay)
  {
    if (isPlay && PlayerData.isMusik.val)
    {
      // Repeated play requests would otherwise restart the track from the beginning.
      if (!musik.isPlaying)
      {
        musik.Play();
      }
    }
    else
    {
      musik.Stop();
    }
  }

  void Start()
  {
    PlayMusik(true);
  }
}
