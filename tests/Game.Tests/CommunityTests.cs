/*
 * Tests the community level screens through their buttons. Custom levels are written to
 * PlayerPrefs under CommunityLevels.levelTag plus a number, and each scene is opened on its first
 * page. The tests page through levels newest first, sort by author, open the player's own levels
 * and play one to the win dialog. Other tests build the author and own-level lists directly, check
 * that a community level brings no start helps or pack rules and limits only motors, and check
 * that play then stop leaves a single copy of the level. Titles reads the icons on the page in
 * view, and Press runs half a second after each click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class CommunityTests
{
  // a level as the level editor saves it: a green square above a yellow zone
  static string LevelData()
  {
    Engine.LoadSceneNow("SandboxScene");
    Object.Instantiate(ObjectBuilder.instance.greenSquare).transform.position = new Vector3(0, 4, 0);
    Object.Instantiate(ObjectBuilder.instance.yellowZone).transform.position = new Vector3(0, -6, 0);
    Object.Instantiate(ObjectBuilder.instance.motorObject).transform.position = new Vector3(5, 0, 0);
    // One frame runs before the scene is turned into the string that the stored levels carry.
    Engine.Frame();
    return SolutionStorage.instance.Solution2String();
  }

  // levels 1..count; every third is the player's, the others Ann's
  static void Store(int count, string data = "")
  {
    for (int n = 1; n <= count; n++)
    {
      bool mine = n % 3 == 0;
      var level = new CustomLevelData
      {
        levelID = "id" + n, number = n, levelName = "L" + n, levelData = data,
        authorID = mine ? Social.localUser.id : "ann", authorNick = mine ? "Me" : "Ann",
      };
      // Keys are levelTag plus the number, counted from 1 with no gap; a missing number ends the
      // list, as the author list test shows.
      PlayerPrefs.SetString(CommunityLevels.levelTag + n, level.Serialize());
    }
  }

  static string[] Names(params int[] numbers) => numbers.Select(n => "L" + n).ToArray();
  /// <summary>
  /// Counts down from from to to by step: Down(22, 8) gives the 15 numbers 22 to 8, and Down(21, 3,
  /// 3) gives (21 - 3) / 3 + 1 = 7 numbers, 21, 18, ..., 3.
  /// </summary>
  static int[] Down(int from, int to, int step = 1) => Enumerable.Range(0, (from - to) / step + 1).Select(i => from - i * step).ToArray();

  static void OpenMyLevel(string title)
  {
    Engine.LoadSceneNow("PacksScene");
    Click("CommunityButton");
    Click("MyLevelsButton");
    ClickIco(title);
    Engine.Run(1f);
  }

  /// <summary>
  /// The page in view is the one at local x 0; the other pages sit off to the side.
  /// </summary>
  static GameObject CurPage => CommunityLevelsPageController.instance.pages.First(p => p.transform.localPosition.x == 0);
  static CustomLevelIco[] Shown => CurPage.GetComponentsInChildren<CustomLevelIco>();
  static string[] Titles => Shown.Select(i => i.title.text).ToArray();
  static Button Get(string name) => GameObject.Find(name).GetComponent<Button>();

  /// <summary>
  /// Fails on a disabled button instead of clicking it, then runs half a second so the screen
  /// settles.
  /// </summary>
  static void Press(Button button)
  {
    Assert.True(button.interactable);
    button.onClick.Invoke();
    Engine.Run(0.5f);
  }

  /// <summary>
  /// These Click overloads are found before Player's, because using static is consulted only when
  /// this class has no member of that name.
  /// </summary>
  static void Click(string name) => Press(Get(name));
  static void ClickIco(string title) => Press(Shown.First(i => i.title.text == title).GetComponent<Button>());

  /// <summary>
  /// Steps back until Prev is disabled, so each test starts on the first page whatever page was
  /// open before.
  /// </summary>
  static void Open()
  {
    Engine.LoadSceneNow("CommunityLevelsPackScene");
    while (Get("PrevButton").interactable) Click("PrevButton");
  }

  [Fact]
  public void BrowseByAuthorAndPlayMyLevel()
  {
    Reset();
    Store(22, LevelData());
    Open();
    // With 22 levels the first page shows 15 of them, newest first, 22 to 8; the second page holds
    // 7 to 1 and is the last.
    Assert.Equal(Names(Down(22, 8)), Titles);
    Click("NextButton");
    Assert.Equal(Names(Down(7, 1)), Titles);
    Assert.False(Get("NextButton").interactable);
    Click("PrevButton");
    Assert.Equal(Names(Down(22, 8)), Titles);

    Click("ByAuthorButton");
    // One icon per author, Ann and Me.
    Assert.Equal(new[] { "Ann", "Me" }, Titles);
    ClickIco("Ann");
    // Ann's page lists her 15 levels, those not divisible by 3, newest first, and the header shows
    // her nick and that count.
    Assert.Equal(Names(22, 20, 19, 17, 16, 14, 13, 11, 10, 8, 7, 5, 4, 2, 1), Titles);
    Assert.Equal("Ann", GameObject.Find("AuthorNick").GetComponent<Text>().text);
    Assert.Equal("15", GameObject.Find("LevelsCount").GetComponent<Text>().text);

    Click("MyLevelsButton");
    // The player's levels are the multiples of 3, from 21 down to 3, and this list shows no title
    // panel.
    Assert.Equal(Names(Down(21, 3, 3)), Titles);
    Assert.False(GameObject.Find("TitlePanel"));
    ClickIco("L21");
    // A further half second lets the level finish opening before it is checked.
    Engine.Run(0.5f);
    Assert.True(GameController.instance.customLevel);
    Assert.Equal("id21", CustomLevelsManager.curLevel.levelID);
    // The green square stands where LevelData put it and cannot be moved by touch; the level's
    // motor arrives as a motor helper, and no bolt is present.
    GreenFigure green = Object.FindObjectOfType<GreenFigure>();
    Assert.Equal(new Vector3(0, 4, 0), green.transform.position);
    Assert.False(green.GetComponent<PlayObject>().touchable);
    Assert.True(Object.FindObjectOfType<HelpFigure>().isMotor);
    Assert.Null(Object.FindObjectOfType<BoltController>());
    Assert.Equal(1, MotorDisable.instance.GetComponent<BuildCounter>().curCount);

    // Winning opens the win dialog with a screenshot and marks only this level as done.
    GreenToYellow();
    Assert.True(GameObject.Find("WinDialogPanel"));
    Assert.NotNull(WinDialog.instance.screenshotImage.sprite);
    Assert.True(CustomLevelPlayed.isDone("id21"));
    Assert.False(CustomLevelPlayed.isDone("id18"));
  }

  [Fact]
  public void PagesStopAtTheEndsAndTheScrollBarJumps()
  {
    Reset();
    // 31 levels at 15 to a page fill the pages 31 to 17, 16 to 2, and a last page with L1 alone.
    Store(31);
    Open();
    Assert.False(Get("PrevButton").interactable);
    Click("NextButton");
    Click("NextButton");
    Assert.Equal(Names(1), Titles);
    Assert.False(Get("NextButton").interactable);
    // Calling OnNext past the end leaves curPage at 2, the third page counted from 0.
    CustomLevelsSortTypePanel.instance.curView.OnNext();
    Assert.Equal(2, CustomLevelsSortTypePanel.instance.curView.curPage);

    // A half-second press at this world point, followed by a release, brings the first page back,
    // 31 to 17.
    Engine.SetMouseWorld(new Vector2(-5.5f, -4.2f), true);
    Engine.Run(0.5f);
    Engine.SetMouseWorld(new Vector2(-5.5f, -4.2f), false);
    Assert.Equal(Names(Down(31, 17)), Titles);
  }

  [Fact]
  public void AnAuthorsFirstPageGoesBackToTheAuthorList()
  {
    Reset();
    // With 4 levels, only L3 belongs to the player.
    Store(4);
    Open();
    Click("ByAuthorButton");
    ClickIco("Me");
    Assert.Equal(Names(3), Titles);
    // On an author's first page Prev stays enabled and leads back to the author list.
    Assert.True(Get("PrevButton").interactable);
    Click("PrevButton");
    Assert.Equal(new[] { "Ann", "Me" }, Titles);
    Assert.False(GameObject.Find("TitlePanel"));
  }

  [Fact]
  public void AuthorListHoldsEachAuthorOnceUpToTheFirstMissingNumber()
  {
    Reset();
    Store(7);
    // Removing level 5 ends the numbering at 4, so levels 6 and 7 appear in no list.
    PlayerPrefs.DeleteKey(CommunityLevels.levelTag + 5);
    Assert.Equal(4, CommunityLevels.lastLevelNumber);
    CommunityLevels.CreateAuthorList();
    // ann, with levels 1, 2 and 4, comes before the player, whose only counted level is 3.
    Assert.Equal(new[] { "ann", Social.localUser.id }, CommunityLevels.autorList.Select(a => a.authorID));
    Assert.Equal(new[] { 1, 2, 4 }, CommunityLevels.autorList[0].levels);
    CommunityLevels.CreateMyLevelsList();
    Assert.Equal(new[] { 3 }, CommunityLevels.myLevelsList);
  }

  [Fact]
  public void ACommunityLevelHasNoTutorialsNorRulesAndLimitsOnlyMotors()
  {
    Reset();
    // A regular pack and level are set first, so the checks below show that the community level
    // does not take their start helps or rules.
    GameManager.curLevelsPack = PlayerData.OneChainPack;
    GameManager.curLevel = 5001;
    OpenMyLevel("Flip 15");
    Assert.Null(Object.FindObjectOfType<StartHelps>());
    Assert.Null(Object.FindObjectOfType<PackRulesDialog>());
    // After two rectangles the counter reads -1, while a single motor is enough to turn the motor
    // button off.
    Click("RectangleButton");
    Click("RectangleButton");
    Assert.Equal(-1, GameObject.Find("RectangleButton").GetComponent<BuildCounter>().curCount);
    Click("CircleButton");
    Build("MotorButton", 0, 0);
    Assert.False(Get("MotorButton").interactable);
    Vector2 trash = TrashButton.instance.transform.position;
    // Dragging the built motor to the trash gives its count back, so the counter reads 1.
    Drag(0, 0, trash.x, trash.y);
    Assert.Equal(1, MotorDisable.instance.GetComponent<BuildCounter>().curCount);
  }

  [Fact]
  public void PlayThenStopLeavesTheLevelOnce()
  {
    Reset();
    OpenMyLevel("Flip 15");
    Click("StartPlayButton");
    // The second click stops play; four serializable objects and one motor helper remain, so
    // stopping left no second copy of the level.
    Click("StartPlayButton");
    Assert.Equal(4, Object.FindObjectsOfType<SerializableObject>().Length);
    Assert.Single(Object.FindObjectsOfType<HelpFigure>(), h => h.isMotor);
  }

  [Fact]
  public void TheSortPickedIsKept()
  {
    Reset();
    Open();
    Click("ByAuthorButton");
    // The sort picked before the reload is still shown after it, as the author list.
    Engine.LoadSceneNow("CommunityLevelsPackScene");
    Engine.Run(0.5f);
    Assert.Equal(new[] { "Ann", "Bob", "Me" }, Titles);
  }
}
