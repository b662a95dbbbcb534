/*
 * Maps each scene name to the builder that Engine runs when that scene loads. Level resources are
 * registered first, and LevelsPackScene adds the five pack scenes itself. MainScene and
 * SandboxScene run two builders, in order.
 */
using UnityEngine;

namespace Host
{
  public static class SceneRegistry
  {
    public static void RegisterAll()
    {
      Levels.Register();
      Engine.RegisterScene("MainScene", () => { MainSceneScene.Build(); MainSceneCloud.Add(); });
      Engine.RegisterScene("SanboxModeScene", SanboxModeSceneScene.Build);
      Engine.RegisterScene("SandboxScene", () => { SandboxSceneScene.Build(); SandboxSlots.Add(); });
      Engine.RegisterScene("PlayScene", PlaySceneScene.Build);
      Engine.RegisterScene("CustomLevelScene", CustomLevelSceneScene.Build);
      Engine.RegisterScene("PacksScene", PacksSceneScene.Build);
      LevelsPackScene.Register();
      Engine.RegisterScene("CommunityLevelsPackScene", CommunityLevelsPackSceneScene.Build);
    }
  }
}
