// Stand-in for the analytics service: records nothing outside.
public static class AnalyticsController
{
  public static void TrackPlayerBuldMode(bool buildMode)
  {
  }

  public static void TrackPlayerRestart()
  {
  }

  public static void TrackPlayerLevel()
  {
  }

  public static void TrackPlayerLevel(bool next)
  {
  }

  public static void TrackPlayerHint()
  {
  }
}
