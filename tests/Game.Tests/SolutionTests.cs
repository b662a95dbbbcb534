/*
 * xUnit tests that drive the sandbox scene through the Player helpers and the Engine, clicking
 * buttons, building figures and stepping frames, then checking scene objects and the solution
 * string. They cover save slots, premium locks, undo and redo, autosave, the motor counter and
 * custom levels, and they test the Undone ring directly. The Engine collection keeps these tests
 * from running in parallel, since they share one scene and static game state.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class SolutionTests
{
  static void Load() => Player.Load("SandboxScene");

  /// <summary>
  /// A dialog counts as open when its first child is active, not its root, which must exist for
  /// Find to succeed.
  /// </summary>
  static bool IsOpen(string dialog) => GameObject.Find(dialog).transform.GetChild(0).gameObject.activeSelf;

  [Fact]
  public void WrittenSlotIsReadBackAfterReset()
  {
    Load();
    Click("Slot0", 0.5f);
    Assert.True(IsOpen("RWSlotDialog"));
    Assert.Null(GameObject.Find("SolutionImage"));
    Click("CloseSlotButton");
    BuildJoinedPair();
    string before = SolutionStorage.instance.Solution2String();
    // Records are colon-separated, so this asks for two rectangles followed by a bolt and nothing
    // else in front.
    Assert.Matches("^:rectangle,1,[^:]*:rectangle,2,[^:]*:bolt,", before);
    Click("Slot0", 0.5f);
    Click("WriteSlotButton", 1.5f);
    Assert.True(GameObject.Find("Screen0").activeSelf);

    Click("ResetButton");
    // The two rectangles and the bolt are the three objects the reset must offer to delete.
    Assert.Equal(3, All<SerializableObject>().Length);
    Assert.True(IsOpen("WarningDelete"));
    Click("DeleteYes");
    Assert.Empty(All<SerializableObject>());
    // Reloading the scene shows that the deletion persisted, so the later read really comes from
    // the slot.
    Engine.LoadSceneNow("SandboxScene");
    Engine.Frame();
    Assert.Empty(All<SerializableObject>());

    Click("Slot0", 0.5f);
    Assert.True(GameObject.Find("SolutionImage").activeSelf);
    Click("ReadSlotButton", 0.1f);
    Assert.Equal(3, All<SerializableObject>().Length);
    BoltController bolt = Object.FindObjectOfType<BoltController>();
    Assert.IsType<BoltConnectedState>(bolt.sm.curState);
    // Distinct ends show that the bolt was reattached to two separate figures, not to a single
    // one.
    Assert.NotEqual(bolt.connectedFrom, bolt.connectedTo);
    Assert.Equal(before, SolutionStorage.instance.Solution2String());
  }

  [Fact]
  public void LockedSlotOpensTheBuyDialog()
  {
    Load();
    Assert.True(GameObject.Find("Lock1").activeSelf);
    Click("Slot1", 0.5f);
    Assert.True(IsOpen("BuyPremiumDialog"));
    Assert.False(IsOpen("RWSlotDialog"));
    Click("BuyPremiumBuy");
    Assert.False(IsOpen("BuyPremiumDialog"));
    Assert.True(BuildPanelSave.instance.IsLock(1));
  }

  [Fact]
  public void MovesAreUndoneAndRedone()
  {
    Load();
    GameObject rect = Build("RectangleButton", 0, 0);
    Mouse(0, 0, true);
    Mouse(1, 1, true);
    Mouse(2, 2, true);
    Mouse(2, 2, false);
    Click("UndoButton");
    // The three mouse moves undo as one step, back to the build point, and the next undo removes
    // the build itself.
    Assert.Equal(Vector2.zero, (Vector2)Object.FindObjectOfType<RectController>().transform.position);
    Click("UndoButton");
    Assert.Empty(All<SerializableObject>());
    Assert.False(GameObject.Find("UndoButton").GetComponent<Button>().interactable);
    Click("RedoButton");
    Click("RedoButton");
    Assert.Equal(new Vector2(2, 2), (Vector2)Object.FindObjectOfType<RectController>().transform.position);
    Assert.False(GameObject.Find("RedoButton").GetComponent<Button>().interactable);
  }

  [Fact]
  public void AutosaveComesBackAfterLeavingAndTheFileButtonSaves()
  {
    Load();
    Assert.Null(GameObject.Find("FileButton"));
    BuildJoinedPair();
    Click("ExitButton");
    Assert.Equal("SanboxModeScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    // With this flag set, the reload brings back the autosaved pair joined by the bolt.
    CustomLevelsManager.fromEditor = true;
    Engine.LoadSceneNow("SandboxScene");
    Engine.Frame();
    Assert.Equal(3, All<SerializableObject>().Length);
    Assert.IsType<BoltConnectedState>(Object.FindObjectOfType<BoltController>().sm.curState);

    string file = Path.Combine(Application.persistentDataPath, "untitled.slh");
    // Deleting first proves that the click, not an earlier test, wrote the file.
    File.Delete(file);
    Click("FileButton");
    Assert.Equal(new[] { SolutionStorage.instance.Solution2String() }, File.ReadAllLines(file));
  }

  [Fact]
  public void RestoredMotorsCountOnTheMotorCounter()
  {
    Load();
    Build("MotorButton", 0, 6);
    Build("MotorButton", 4, 6);
    Click("Slot0", 0.5f);
    Click("WriteSlotButton", 1.5f);
    Click("UndoButton");
    // Each placed motor lowers the counter by one, so one motor left after the undo reads 4, and
    // the slot's two motors read 3.
    Assert.Equal(4, Motors());
    Click("Slot0", 0.5f);
    Click("ReadSlotButton", 0.1f);
    Assert.Equal(3, Motors());
    Click("ExitButton");
    Engine.LoadSceneNow("SandboxScene");
    Engine.Frame();
    Assert.Equal(3, Motors());
  }

  static int Motors() => GameObject.Find("MotorButton").GetComponent<BuildCounter>().curCount;

  [Fact]
  public void ACustomLevelsFiguresStayOutOfItsSolution()
  {
    Load();
    Object.Instantiate(ObjectBuilder.instance.greenSquare);
    Engine.Frame();
    // The level data holds only the green square, which LoadCustomLevel then places as a level
    // figure.
    CustomLevelsManager.curLevel = new CustomLevelData { levelID = "x", levelData = SolutionStorage.instance.Solution2String() };
    SolutionStorage.instance.ClearSolution();
    SolutionStorage.instance.LoadCustomLevel();
    Object.Instantiate(ObjectBuilder.instance.rectangleObject);
    Engine.Frame();
    // The green square is absent, so the solution starts with the new rectangle.
    Assert.StartsWith(":rectangle,2,", SolutionStorage.instance.Solution2String());
    SolutionStorage.instance.ClearSolution();
    // Clearing removes the player's rectangle but keeps the level's figure.
    Assert.Equal(SerializableObject.SerializebleType.gRectangle, Assert.Single(All<SerializableObject>()).type);
    CustomLevelsManager.curLevel = null;
  }

  [Fact]
  public void SlotsPastTheFirstAreLockedUntilThereIsDataOrPremium()
  {
    Load();
    BuildPanelSave save = BuildPanelSave.instance;
    Assert.False(save.IsLock(0));
    Assert.True(save.IsLock(1));
    // Data in slot 2 leaves slot 4 open but slot 5 locked.
    PlayerData.SetLevelSolution(SlotsCommon.SlotToLevel(2), ":rectangle,1,x");
    Assert.False(save.IsLock(4));
    Assert.True(save.IsLock(5));
    // The finally restores the lock so later tests see the default.
    PlayerData.isPremiumLock.val = false;
    try
    {
      Assert.False(save.IsLock(9));
    }
    finally
    {
      PlayerData.isPremiumLock.val = true;
    }
  }

  [Fact]
  public void UndoneKeepsTheLastStepsInARing()
  {
    // With capacity 3, saving four steps drops "a", so stepping back from "d" yields "c" and then
    // "b".
    var undone = new Undone<string>(3);
    foreach (string s in new[] { "a", "b", "c", "d" })
      undone.Save(s);
    Assert.Equal("c", undone.BackStep());
    Assert.Equal("b", undone.BackStep());
    Assert.False(undone.haveBack);
    Assert.Equal("c", undone.ForvardStep());
    // Saving after a back step discards the redo history.
    undone.Save("e");
    Assert.False(undone.haveForvard);
    Assert.Equal("c", undone.BackStep());
  }
}
