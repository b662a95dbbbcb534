/*
 * Drives the main scene's cloud dialog through button clicks. Signing in turns the load and save
 * buttons on. A save, then local changes, then a load must bring back a slot solution, a level
 * solution and a level's access, and signing out turns the buttons off again. A second test runs
 * the same round trip in test mode, where the blocks are kept in PlayerPrefs, and then feeds
 * shorter blocks back in. The third test calls a level block and two pack state blocks directly to
 * check that each reads and writes only its own pack.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class CloudTests
{
  static void Load() => Player.Load("MainScene", 0.2f);

  static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

  /// <summary>
  /// Stores three values, saves, overwrites all three, loads, and expects the saved ones back;
  /// seconds is passed to both Clicks, 1 when signed in and 13 in test mode.
  /// </summary>
  static void SaveChangeLoad(float seconds)
  {
    PlayerData.SetLevelSolution(SlotsCommon.SlotToLevel(0), ":rectangle,1,slot");
    PlayerData.SetLevelSolution(61, ":circle,1,level");
    PlayerData.levelsData[3].access = LevelAccessType.done;
    Click("CloudSaveButton", seconds);
    // The wait panel must be closed once the save has run.
    Assert.False(GameObject.Find("WaitPanel") != null);

    PlayerData.SetLevelSolution(SlotsCommon.SlotToLevel(0), ":rectangle,1,changed");
    // With the solution emptied, only the load can give level 61 its value back.
    PlayerData.SetLevelSolution(61, string.Empty);
    PlayerData.levelsData[3].access = LevelAccessType.open;
    Click("CloudLoadButton", seconds);
    Assert.Equal(":rectangle,1,slot", PlayerData.GetLevelSolution(SlotsCommon.SlotToLevel(0)));
    Assert.Equal(":circle,1,level", PlayerData.GetLevelSolution(61));
    Assert.Equal(LevelAccessType.done, PlayerData.levelsData[3].access);
  }

  [Fact]
  public void SignInSaveAndLoadEveryBlock()
  {
    Load();
    Click("GPSButton");
    // Cloud save stays off until the player signs in.
    Assert.False(Interactable("CloudSaveButton"));
    Click("SignInButton");
    // After sign-in the same button offers signing out, as its label shows.
    Assert.Equal("Sign out with Google", GameObject.Find("SignInButton").GetComponentInChildren<Text>().text);
    Assert.True(Interactable("CloudLoadButton") && Interactable("CloudSaveButton"));

    SaveChangeLoad(1f);
    // The wait panel's progress bar ends full after the load.
    Assert.Equal(1f, GameObject.Find("GPSDialog").GetComponent<GPSDialog>().waitPanel.GetComponent<WaitPanel>().progressBar.fillAmount);

    Click("SignInButton");
    Assert.False(Interactable("CloudLoadButton") || Interactable("CloudSaveButton"));
  }

  [Fact]
  public void TestModeKeepsTheBlocksInPlayerPrefs()
  {
    Load();
    // testMode is set before the dialog opens; the check on cloudBlock1 below shows that the saved
    // blocks go to PlayerPrefs under cloudBlock keys.
    GPSGameCloud.instance.testMode = true;
    Click("GPSButton");
    Click("SignInButton");
    SaveChangeLoad(13f);
    Assert.Contains(":circle,1,level", PlayerPrefs.GetString("cloudBlock1"));

    // a cloud save from a version with fewer levels: its level blocks set the levels they hold
    PlayerPrefs.SetString("cloudBlock3", "<2<2");
    // Blocks 9 and 11 are cut to their first three characters, so the load has to cope with blocks
    // shorter than the ones it writes.
    PlayerPrefs.SetString("cloudBlock9", PlayerPrefs.GetString("cloudBlock9").Substring(0, 3));
    PlayerPrefs.SetString("cloudBlock11", PlayerPrefs.GetString("cloudBlock11").Substring(0, 3));
    Click("CloudLoadButton", 13f);
    // Level 2 ends up done, and the load still finishes with the wait panel closed.
    Assert.Equal(LevelAccessType.done, PlayerData.levelsData[2].access);
    Assert.False(GameObject.Find("WaitPanel") != null);
  }

  [Fact]
  public void LevelBlockRoundTripsItsPackOnly()
  {
    // Runs on a reset engine rather than the main scene; the blocks are called directly.
    Engine.Reset();
    // The pack's levels run from levelNumberShift + 1 to lastLevel; both ends are checked so
    // neither one is dropped.
    int first = PlayerData.OneChainPack.levelNumberShift + 1;
    int last = PlayerData.OneChainPack.lastLevel;
    PlayerData.SetLevelSolution(first, "a");
    PlayerData.SetLevelSolution(last, "b");
    // Load gives the pack's solutions as one string; Save gets that string back with an extra "<c"
    // field appended.
    var block = new CloudLevelsBlock4();
    string data = block.Load();
    PlayerData.SetLevelSolution(first, "x");
    PlayerData.SetLevelSolution(last, "y");
    PlayerData.SetLevelSolution(last + 1, "z");
    block.Save(data + "<c");
    // The first and last levels return to a and b, while level last + 1, outside the pack, keeps
    // z, so the extra field is not written past the pack.
    Assert.Equal("a", PlayerData.GetLevelSolution(first));
    Assert.Equal("b", PlayerData.GetLevelSolution(last));
    Assert.Equal("z", PlayerData.GetLevelSolution(last + 1));

    // packs 4 and 5: each level keeps its own access, the last one too; a shorter block sets the levels it has
    foreach (var (pack, state) in new (LevelsPackManager, ICloudGameBlock)[] { (PlayerData.OneChainPack, new CloudLevelsPart4State()), (PlayerData.chapter5Pack, new CloudLevelsPart5State()) })
    {
      string kept = state.Load();
      // The entries for levels 1 to 24 are n % 3, so level 24 gets 24 % 3 = 0, which the check
      // below reads as close.
      string levels = string.Join("<", Enumerable.Range(1, 24).Select(n => n % 3));
      state.Save(levels);
      Assert.Equal(levels, state.Load());
      Assert.Equal(LevelAccessType.close, pack.GetLevelAccess(24));
      // A block with only two entries sets levels 1 and 2 to done; the other levels are not
      // checked.
      state.Save("2<2");
      Assert.Equal(LevelAccessType.done, pack.GetLevelAccess(1));
      Assert.Equal(LevelAccessType.done, pack.GetLevelAccess(2));
      // The pack's original state goes back in and must read the same, leaving the pack as it was
      // found.
      state.Save(kept);
      Assert.Equal(kept, state.Load());
    }
  }
}
