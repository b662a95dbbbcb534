// Stand-in for the social share service: the review button opens the game's store page.
using UnityEngine;

public class SocialShare
{
  public static SocialShare instance { get; } = new SocialShare();

  public void OnRevew()
  {
    Application.OpenURL("market://details?id=" + Application.identifier);
  }
}
