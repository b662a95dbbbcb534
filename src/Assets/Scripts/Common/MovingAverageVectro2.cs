/*
 * Smooths 2D points with two independent MovingAverage filters, one for x and one for y, both
 * using factor k.
 */
using UnityEngine;

public class MovingAverageVectro2
{
  private MovingAverage maX, maY;

  public MovingAverageVectro2(float k)
  {
    maX = new MovingAverage();
    maX.K = k;
    maY = new MovingAverage();
    maY.K = k;
  }

  public Vector2 NewPoint(Vector2 point)
  {
    return new Vector2(maX.NewPoint(point.x), maY.NewPoint(point.y));
  }
}
