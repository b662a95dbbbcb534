/*
 * Holds layer numbers; UpdateSanboxLayer sets SandboxLayer to 11 when PlayerData.collision is on,
 * otherwise to 10.
 */
using UnityEngine;

public class Layers
{
	static public int DefaultLayer;

  static public int nonColliderLayer = 11;
  static public int SandboxLayer = 11;
  static public void UpdateSanboxLayer()
  {
    if (PlayerData.collision.val)
    {
      SandboxLayer = 11;
    }
    else
    {
      SandboxLayer = 10;
    }
  }
}
