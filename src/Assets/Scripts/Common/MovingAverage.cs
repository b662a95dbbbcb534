/// <summary>
/// Exponential smoothing: the first point passes through unchanged, then each result is K times the
/// new point plus (1 − K) times the previous result.
/// </summary>
public class MovingAverage
{
  private float lastPosition;
  public float K = 0.1f;
  private bool firstStart = true;

  public float NewPoint(float point)
  {
    if (firstStart)
    {
      lastPosition = point;
      firstStart = false;
    }
    else
    {
      lastPosition = (point * K + lastPosition * (1 - K));
    }
    return lastPosition;
  }
}
