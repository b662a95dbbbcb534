// Stand-in for the ads service: shows no ads; a rewarded video is shown as watched at once.
using System;

public class ADSManager
{
  public static ADSManager instance { get; } = new ADSManager();

  public void ShowInterstitial()
  {
  }

  public void ShowRewardedVideo(Action onWatched)
  {
    onWatched();
  }

  public void ShiftTime()
  {
  }
}
