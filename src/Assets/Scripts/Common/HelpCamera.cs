/*
 * Finds the box around every HelpSquare's points, always containing (0,0) and (0,-8). leftUp takes
 * the least x and greatest y, and rightDown takes the greatest x and least y.
 */
using UnityEngine;

public static class HelpCamera
{
  public static Vector2 leftUp;
  public static Vector2 rightDown;

  public static void Calculate()
  {
    leftUp = new Vector2(0, 0);
    rightDown = new Vector2(0, -8);

    HelpSquare[] helps = GameObject.FindObjectsOfType<HelpSquare>();
    foreach (HelpSquare h in helps)
    {
      foreach (Vector2 point in h.GetSizes())
      {
        if (point.x < leftUp.x) leftUp.x = point.x;
        if (point.x > rightDown.x) rightDown.x = point.x;

        if (point.y > leftUp.y) leftUp.y = point.y;
        if (point.y < rightDown.y) rightDown.y = point.y;
      }
    }
  }
}
