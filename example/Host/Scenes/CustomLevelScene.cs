using UnityEngine;

namespace Host
{
  // A community level: PlayScene's camera, panels and dialogs without pack 1's tutorials and rules.
  // Rectangles, circles and bolts are not limited; the motors are as many as the level's help motors.
  public static class CustomLevelSceneScene
  {
    public static void Build()
    {
      Transform canvas;
      GameController gc = PlaySceneScene.Level(out canvas);
      gc.customLevel = true;
      GameManager manager = gc.GetComponent<GameManager>();
      manager.boCounters = new BuildObjectsCounters[PlayerData.chapter5Pack.lastLevel + 1];
      for (int i = 0; i < manager.boCounters.Length; i++)
        manager.boCounters[i] = new BuildObjectsCounters { rectangle = -1, circle = -1, bolt = -1, motor = 0 };
    }
  }
}
