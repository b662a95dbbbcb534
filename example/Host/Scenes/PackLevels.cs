using System;
using UnityEngine;

using static Host.Levels;

namespace Host
{
  // Every other level the packs hold (Level3..Level180, and the OneChain and chapter 5 levels by their
  // global numbers) is a placeholder: ground, green square, yellow zone. Levels 5 and 19 also carry their
  // tutorials as level shapes. The build counters are GameManager's, as the PlayScene inspector holds them:
  // nothing on levels 0 and 1, one rectangle on level 2, motors from level 19 on.
  public static class PackLevels
  {
    public static void Register()
    {
      Prefab(Tutorial<HelpLevel5>(true, (h, a, f) => h.anim = a));
      Prefab(Tutorial<HelpLevel5_2>(true, (h, a, f) => h.anim = a));
      Prefab(Tutorial<HelpLevel19_1>(true, (h, a, f) => h.anim = a));
      Prefab(Tutorial<HelpLevel19_2>(true, (h, a, f) => h.anim = a));
      Prefab(Tutorial<HelpLevel19_3>(false, (h, a, f) => { h.anim = a; h.finger = f; }));
      Prefab(Tutorial<HelpLevel19_4>(false, (h, a, f) => { h.anim = a; h.finger = f; }));

      for (int i = 3; i <= GameManager.lastLevel; i++)
        Engine.RegisterResource("Level" + i, Placeholder(i == 5 ? new[] { "HelpLevel5", "HelpLevel5_2" }
          : i == 19 ? new[] { "HelpLevel19_1", "HelpLevel19_2", "HelpLevel19_3", "HelpLevel19_4" } : new string[0]));
      foreach (LevelsPackManager pack in new[] { PlayerData.OneChainPack, PlayerData.chapter5Pack })
        for (int i = pack.levelNumberShift + 1; i <= pack.lastLevel; i++)
          Engine.RegisterResource("Level" + i, Placeholder(new string[0]));
    }

    public static void Counters(GameManager manager)
    {
      manager.boCounters = new BuildObjectsCounters[GameManager.lastLevel + 1];
      for (int i = 0; i < manager.boCounters.Length; i++)
        manager.boCounters[i] = new BuildObjectsCounters { rectangle = 2, circle = 1, bolt = 2, motor = i < 19 ? 0 : 1 };
      manager.boCounters[0] = new BuildObjectsCounters();
      manager.boCounters[1] = new BuildObjectsCounters();
      manager.boCounters[2] = new BuildObjectsCounters { rectangle = 1 };
      manager.chainLevelsCounters = new BuildObjectsCounters[PlayerData.OneChainPack.lastLevel - PlayerData.OneChainPack.levelNumberShift + 1];
      for (int i = 0; i < manager.chainLevelsCounters.Length; i++)
        manager.chainLevelsCounters[i] = new BuildObjectsCounters { rectangle = 3, circle = 1, bolt = 2, motor = 1 };
    }

    static GameLevel Placeholder(string[] tutorials)
    {
      StaticShape[] shapes = new StaticShape[3 + tutorials.Length];
      shapes[0] = Shape("Ground", 0, -8, 24, 1);
      shapes[1] = Shape("GreenSquare", -6, -6.5f, 2, 2);
      shapes[2] = Shape("YellowZone", 6, -6, 3, 3);
      for (int i = 0; i < tutorials.Length; i++)
        shapes[3 + i] = Shape(tutorials[i], 0, 0);
      return Level(shapes);
    }

    // a pointer at the origin: its Animator, off until the tutorial starts it, runs its moves
    static GameObject Tutorial<T>(bool moves, Action<T, Animator, SpriteRenderer> wire) where T : Component
    {
      GameObject root = Root(typeof(T).Name);
      SpriteRenderer finger = root.AddComponent<SpriteRenderer>();
      Animator anim = root.AddComponent<Animator>();
      anim.enabled = false;
      if (moves)
      {
        anim.AddEvent("enabled", true, "OnStartAnim");
        anim.AddEvent("enabled", true, "OnStartDrag");
      }
      wire(root.AddComponent<T>(), anim, finger);
      return root;
    }
  }
}
