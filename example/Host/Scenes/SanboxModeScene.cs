/*
 * Creates an EditorModeUI, fills its fader, label and buy dialog fields, and wires the sandbox and
 * level-editor buttons to its handlers through MainSceneScene helpers.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
  public static class SanboxModeSceneScene
  {
    public static void Build()
    {
      var ui = new GameObject("EditorModeUI").AddComponent<EditorModeUI>();
      ui.levelEditorFaider = new GameObject("LevelEditorFaider");
      ui.levelEditorText = new GameObject("LevelEditorText").AddComponent<Text>();
      ui.levelEditorText.text = "Level Editor";
      ui.buyDialog = MainSceneScene.MakeDialog("BuyDialog", MainSceneScene.MakeButton("BuyButton", ui.OnBuyBuy), MainSceneScene.MakeButton("BuyExit", ui.OnBuyExit));
      // These two buttons are not stored on ui; only their click listeners link them to it.
      MainSceneScene.MakeButton("SandboxButton", ui.OnSandbox);
      MainSceneScene.MakeButton("LevelEditorButton", ui.OnLevelEditor);
    }
  }
}
