// Stand-in for the ads service: shows no ads.
public class ADSManager
{
  public static ADSManager instance { get; } = new ADSManager();

  public void ShowInterstitial()
  {
  }

  public void ShiftTime()
  {
  }
}
