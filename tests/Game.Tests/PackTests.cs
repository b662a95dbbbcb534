/*
 * Tests the pack menu and play inside packs: which pack and level buttons open, the one-chain
 * pack's build limits and chain check, the tutorials of levels 5 and 19, and saving and reloading
 * a level. ToPacks goes from the main menu to the packs scene. PlayLevel starts a given level of
 * pack 1 directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class PackTests
{
  /// <summary>
  /// xUnit builds a new instance for each test, so every test starts from a reset game.
  /// </summary>
  public PackTests() => Player.Reset();

  static void ToPacks()
  {
    Engine.LoadSceneNow("MainScene");
    // The 0.1 seconds let the scene change finish before Scene is read.
    Click("PlayButton", 0.1f);
    Assert.Equal("PacksScene", Scene);
  }

  static void PlayLevel(int level)
  {
    GameManager.curPack = 1;
    GameManager.curLevel = level;
    // Reset sets levelsData to null, so LoadData has to run before the scene uses it.
    PlayerData.LoadData();
    Engine.LoadSceneNow("PlayScene");
    Engine.Run(0.5f);
  }

  [Fact]
  public void PackButtonsOpenAnOpenedPackOnly()
  {
    ToPacks();
    // Pack 2 is closed, so the click leaves the menu in place.
    Click("Pack2");
    Assert.Equal("PacksScene", Scene);

    Click("Pack4");
    Assert.Equal("LevelsPack4", Scene);
    Assert.Same(PlayerData.OneChainPack, GameManager.curLevelsPack);
    // Pack 4 is the one-chain pack: it has 24 level buttons, and after 1.5 seconds RightButton has
    // scrolled to the end.
    Assert.Equal(24, UnityEngine.Object.FindObjectsOfType<LevelButton>().Length);
    Engine.Frame();
    Assert.Equal(Color.white, UnityEngine.Object.FindObjectOfType<MenuPoints>().points[0].color);
    Click("RightButton");
    Engine.Run(1.5f);
    Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<ScrollRect>().horizontalNormalizedPosition);

    ToPacks();
    Click("Pack1");
    Assert.Equal("LevelsPack1", Scene);
    // Pack 1 runs with no pack manager set, only curPack.
    Assert.Null(GameManager.curLevelsPack);
    Assert.Equal(1, GameManager.curPack);

    ToPacks();
    Click("CommunityButton");
    Assert.Equal("CommunityLevelsPackScene", Scene);
  }

  [Fact]
  public void LevelButtonPlaysAnOpenedLevelOnly()
  {
    ToPacks();
    Click("Pack1");
    // Level 7 is closed, so the click does nothing. Level 1 then plays with the square at its
    // start.
    Click("LevelButton7");
    Assert.Equal("LevelsPack1", Scene);
    Click("LevelButton1");
    Engine.Run(0.5f);
    Assert.Equal("PlayScene", Scene);
    Assert.Equal(1, GameManager.curLevel);
    Assert.Equal(new Vector3(0, 2, 0), UnityEngine.Object.FindObjectOfType<GreenFigure>().transform.position);
  }

  [Fact]
  public void OneChainLevelCountsItsPartsAndChecksTheChain()
  {
    ToPacks();
    Click("Pack4");
    Click("LevelButton5");
    Assert.Equal("LevelsPack4", Scene);
    PlayerData.OneChainPack.SetLevelAccess(24, LevelAccessType.open);
    Click("LevelButton24");
    Engine.Run(0.5f);
    Assert.Equal(5024, GameManager.curLevel);
    // Button 24 plays level 5024, which allows three rectangles.
    Assert.Equal(3, GameObject.Find("RectangleButton").GetComponent<BuildCounter>().curCount);

    Build("RectangleButton", -1.5f, 0);
    Build("RectangleButton", 1.5f, 0);
    Click("StartPlayButton");
    Assert.True(StartPlayButton.instance.isPlay);
    // isPlay stays true when play is refused: two unbolted rectangles fail the chain check.
    Assert.Equal("Chain error!", GameObject.Find("ErrorMessage").GetComponent<Text>().text);

    Build("BoltButton", 0, 0);
    Click("StartPlayButton");
    // With a bolt added, play starts, shown by isPlay turning false.
    Assert.False(StartPlayButton.instance.isPlay);

    GreenToYellow();
    Assert.False(WinDialog.instance.nextButton.activeSelf);
    // Level 24 is the last one, so the win shows no next button.
    Assert.False(PlayerData.OneChainPack.HaveNextLevel());
  }

  [Fact]
  public void LevelFiveTutorialDragsFromTheButtonsAndGoesOnInput()
  {
    PlayLevel(5);
    HelpLevel5 help = UnityEngine.Object.FindObjectOfType<HelpLevel5>();
    Assert.NotNull(UnityEngine.Object.FindObjectOfType<HelpLevel5_2>());
    Engine.Run(0.7f);
    // After 0.7 s the hand is still left of half the panel x, and after 1.7 s it has reached the
    // origin.
    Assert.True(help.transform.position.x < panelX / 2);
    Engine.Run(1f);
    Assert.Equal(Vector3.zero, help.transform.position);
    Engine.PressKey(KeyCode.Space);
    Engine.Frame();
    // Unity's == null is true for a destroyed object, so any input ends the tutorial.
    Assert.True(help == null);
  }

  [Fact]
  public void LevelNineteenTutorialPointsAtTheMotorSwitchInPlay()
  {
    PlayLevel(19);
    Build("RectangleButton", 0, 0);
    Build("MotorButton", 0, 0);
    Click("StartPlayButton");
    Engine.Run(1.5f);
    Assert.True(UnityEngine.Object.FindObjectOfType<HelpLevel19_3>().anim.enabled);
  }

  [Fact]
  public void CapturedLevelLoadsBackAsItStood()
  {
    PlayLevel(2);
    // Shapes lists every object tagged LevelShape by name, position and scale. It sorts the list
    // so the order Find returns them in does not matter.
    string Shapes() => string.Join(";", GameObject.FindGameObjectsWithTag("LevelShape")
      .Select(go => go.name + go.transform.position + go.transform.localScale).OrderBy(s => s));
    string before = Shapes();
    GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
    // Build captures the level as it stands. Registering it under a name lets LoadLevel load it
    // back after ClearLevel.
    level.Build();
    Engine.RegisterResource("Captured", level);
    LevelLoader.ClearLevel();
    LevelLoader.LoadLevel("Captured");
    Assert.Equal(before, Shapes());
  }
}
