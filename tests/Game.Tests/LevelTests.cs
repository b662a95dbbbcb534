/*
 * Tests the level flow of the play scene: winning, moving to the next level, pause, hints,
 * tutorials, recording and the level sheet. It also covers the pack and level number arithmetic in
 * GameManager, PlayerData and LevelsPackManager. Most tests load PlayScene through Player.Load,
 * which resets shared state first. The pure arithmetic tests either call Reset and LoadData
 * themselves or set GameManager statics directly, so they depend on no scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class LevelTests
{
  /// <summary>
  /// GameObject.Find returns only active objects, so a hidden panel counts as closed.
  /// </summary>
  static bool Open(string dialog) => GameObject.Find(dialog + "Panel") != null;

  /// <summary>
  /// If no GreenFigure exists, reading transform throws instead of returning a position.
  /// </summary>
  static Vector3 Green => Object.FindObjectOfType<GreenFigure>().transform.position;

  [Fact]
  public void LevelIsWonAndTheNextOnePlayed()
  {
    Load("PlayScene");
    Assert.Equal(new Vector3(0, 2, 0), Green);
    // The win marks level 1 done and opens level 2, then shows the win dialog with its screenshot
    // and level title.
    GreenToYellow();
    Assert.Equal(LevelAccessType.done, PlayerData.levelsData[1].access);
    Assert.Equal(LevelAccessType.open, PlayerData.levelsData[2].access);
    Assert.True(Open("WinDialog"));
    Assert.NotNull(WinDialog.instance.screenshotImage.sprite);
    Assert.Equal("Level 1", WinDialog.instance.levelText.text);

    Click("NextButton");
    // The 1.5 seconds let the scene switch finish. Level 2 places the green square at (-8,-6.5)
    // and opens the pack rules dialog.
    Engine.Run(1.5f);
    Assert.Equal(2, GameManager.curLevel);
    Assert.Equal(new Vector3(-8, -6.5f, 0), Green);
    Assert.True(Open("PackRulesDialog"));

    // Moving the square away first shows that restart puts it back at the level's start position.
    Object.FindObjectOfType<GreenFigure>().transform.position = Vector3.zero;
    Click("PauseButton");
    Click("PauseRestartButton");
    Engine.Frame();
    Assert.Equal(new Vector3(-8, -6.5f, 0), Green);

    Click("PauseButton");
    Click("PauseExitButton");
    // Exiting returns to the menu with a ScrollMenu, and the last opened level stays 2.
    Engine.Run(0.5f);
    Assert.NotNull(Object.FindObjectOfType<ScrollMenu>());
    Assert.Equal(2, PlayerData.lastOpenedLevel.val);
  }

  [Fact]
  public void EscapeOpensAndClosesThePause()
  {
    Load("PlayScene");
    Engine.PressKey(KeyCode.Escape);
    Engine.Frame();
    Assert.True(Open("PauseDialog"));
    Engine.PressKey(KeyCode.Escape);
    Engine.Frame();
    Assert.False(Open("PauseDialog"));
  }

  [Fact]
  public void HintAsksForAnAdUnlessAdsAreOff()
  {
    Load("PlayScene");
    Click("HintButton");
    // With ads on, the hint first asks for an ad and does not set startByHint yet.
    Assert.True(Open("RewardedRequestDialog"));
    Assert.False(GameManager.startByHint);

    // With ads off, the hint is shown straight away: the help square is drawn and HelpCamera spans
    // (-1,1) to (1,-8).
    PlayerData.isAds.val = false;
    Click("HintButton");
    Engine.Run(1f);
    SpriteRenderer help = Object.FindObjectOfType<HelpSquare>().sr;
    Assert.True(help.enabled);
    Assert.Equal(new Vector2(-1, 1), HelpCamera.leftUp);
    Assert.Equal(new Vector2(1, -8), HelpCamera.rightDown);
  }

  [Fact]
  public void WatchingTheAdGivesTheHint()
  {
    Load("PlayScene");
    Click("HintButton");
    Click("RewardedWatchButton");
    Engine.Run(1f);
    HelpSquare help = Object.FindObjectOfType<HelpSquare>();
    Assert.True(help.sr.enabled);
    // After the ad is watched, the help square stands at (0,-2).
    Near(new Vector2(0, -2), help.transform.position);
  }

  [Fact]
  public void FirstLevelTutorialPointsAtPlay()
  {
    Load("PlayScene");
    // The 2.5 seconds give the tutorial finger time to appear. Afterwards activeInHierarchy is
    // false even if only a parent was hidden.
    Engine.Run(2.5f);
    GameObject finger = Object.FindObjectOfType<HelpLevel1>().finger;
    Assert.True(finger.activeSelf);
    Click("StartPlayButton");
    Engine.Frame();
    Assert.False(finger.activeInHierarchy);
  }

  [Fact]
  public void ReplayIsRecordedStoppedAndPlayed()
  {
    Load("PlayScene");
    Click("RecordButton");
    // Clicks alternate: the first starts recording, the second stops it and sets hasRecord, and a
    // third starts it again so that opening pause can be shown to stop it.
    Assert.True(Everyplay.IsRecording());
    Assert.True(GameController.inRecord);
    Click("RecordButton");
    Assert.False(Everyplay.IsRecording());
    Assert.True(GameController.hasRecord);

    Click("RecordButton");
    Click("PauseButton");
    Assert.False(Everyplay.IsRecording());
  }

  [Fact]
  public void SheetShowsTheLastOpenedLevel()
  {
    Load("PlayScene");
    GameManager.curPack = 1;
    // Level 12 of pack 1 leaves the sheet scrolled to 0, with only point 0 white, so level 12 lies
    // on the first page.
    PlayerData.lastOpenedLevel.val = 12;
    Engine.LoadSceneNow("LevelsPack1");
    Engine.Frame();
    Assert.Equal(0f, Object.FindObjectOfType<ScrollRect>().horizontalNormalizedPosition);
    Image[] points = Object.FindObjectOfType<MenuPoints>().points;
    Assert.Equal(new[] { 0 }, Enumerable.Range(0, points.Length).Where(i => points[i].color == Color.white));

    GameManager.curPack = 4;
    // OneChainPack numbers its levels from a shift of 5000 (button 24 plays level 5024 elsewhere),
    // so 5012 is the pack's level 12 and also shows at scroll 0.
    PlayerData.OneChainPack.lastOpenedLevel.val = 5012;
    Engine.LoadSceneNow("LevelsPack4");
    Engine.Frame();
    Assert.Equal(0f, Object.FindObjectOfType<ScrollRect>().horizontalNormalizedPosition);
  }

  [Fact]
  public void NextLevelStaysInThePackUntilItIsDone()
  {
    Reset();
    PlayerData.LoadData();
    GameManager.curPack = 1;
    GameManager.curLevel = 60;
    // At level 60, with pack 1 not finished, NextLevel wraps to level 1 of the same pack.
    GameManager.NextLevel();
    Assert.Equal(1, GameManager.curPack);
    Assert.Equal(1, GameManager.curLevel);

    for (int i = 1; i <= 60; i++)
      PlayerData.levelsData[i].access = LevelAccessType.done;
    GameManager.curLevel = 60;
    // Once levels 1 to 60 are all done, level 60 leads on to pack 2 at level 61.
    GameManager.NextLevel();
    Assert.Equal(2, GameManager.curPack);
    Assert.Equal(61, GameManager.curLevel);

    GameManager.curPack = 3;
    GameManager.curLevel = 180;
    // From pack 3 at level 180, NextLevel changes neither the pack nor the level.
    GameManager.NextLevel();
    Assert.Equal(3, GameManager.curPack);
    Assert.Equal(180, GameManager.curLevel);
  }

  [Fact]
  public void PackMaths()
  {
    GameManager.curPack = 2;
    // Packs hold 60 levels: pack 2, local level 5 gives 60+5=65, and pack 3 gives 120+5=125. In
    // the other direction, 125 gives 5, 60 gives 60, and 181, past the three packs, gives 0.
    Assert.Equal(65, GameManager.PackLevelToLevel(5));
    Assert.Equal(125, GameManager.PackLevelToLevel(5, 3));
    Assert.Equal(5, GameManager.LevelToPackLevel(125));
    Assert.Equal(60, GameManager.LevelToPackLevel(60));
    Assert.Equal(0, GameManager.LevelToPackLevel(181));
  }

  [Fact]
  public void PackManagerKeepsFourLevelsOpen()
  {
    Reset();
    var pack = new LevelsPackManager("Test", 10, 4, 7000, 10);
    // Local levels 1 to 4 start open and 5 starts closed. Finishing level 1 opens 5, and NextLevel
    // moves to global 7002, the shift 7000 plus local level 2.
    Assert.Equal(1, pack.GetLastLevel());
    Assert.Equal(LevelAccessType.open, pack.GetLevelAccess(4));
    Assert.Equal(LevelAccessType.close, pack.GetLevelAccess(5));
    pack.curLocalLevel = 1;
    pack.LevelDone();
    Assert.Equal(LevelAccessType.done, pack.GetLevelAccess(1));
    Assert.Equal(LevelAccessType.open, pack.GetLevelAccess(5));
    pack.NextLevel();
    Assert.Equal(7002, GameManager.curLevel);
    Assert.True(pack.HaveNextLevel());

    pack.SetLevelAccess(9, LevelAccessType.done);
    pack.SetLevelAccess(10, LevelAccessType.open);
    Assert.Equal(LevelAccessType.done, pack.GetLevelAccess(9));
    Assert.Equal(LevelAccessType.open, pack.GetLevelAccess(10));
  }

  [Fact]
  public void LevelDoneOpensTheNextLevelsAndAccessIsTopped()
  {
    Load("PlayScene");
    // Finishing level 1 opens level 2 only.
    PlayerData.LevelDone();
    Assert.Equal(LevelAccessType.open, PlayerData.levelsData[2].access);
    Assert.Equal(LevelAccessType.close, PlayerData.levelsData[3].access);

    for (int i = 1; i <= 5; i++)
      PlayerData.levelsData[i].access = LevelAccessType.done;
    GameManager.curLevel = 5;
    PlayerData.LevelDone();
    // With levels 1 to 5 done, exactly four levels ahead are open, 6 to 9.
    Assert.Equal(new[] { 6, 7, 8, 9 }, Enumerable.Range(1, 20).Where(i => PlayerData.levelsData[i].access == LevelAccessType.open));

    PlayerData.levelsData[6].access = LevelAccessType.done;
    // Marking 6 done and recomputing access opens 10, so the window of four moves up.
    PlayerData.UpdateLevelAccess();
    Assert.Equal(LevelAccessType.open, PlayerData.levelsData[10].access);
  }
}
