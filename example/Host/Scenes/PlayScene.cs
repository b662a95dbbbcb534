/*
 * Level builds what pack levels and community levels share: a camera with a canvas in front of it,
 * the build panel, the game controller with its manager and services, the world, the fader, the
 * messages, the trash button, the play panel and the dialogs. Build adds the pack-only rules
 * dialog and tutorials on top of that. Level hands back the controller and the canvas so that
 * CustomLevelSceneScene can change the counters afterwards.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using static Host.Prefabs;

namespace Host
{
  // A level of a pack: the world is 20 units high around the camera, the build panel is the left
  // column, the play panel the right one, the dialogs sit on the canvas (a child of the camera).
  public static class PlaySceneScene
  {
    /// <summary>
    /// The panels' x: the build panel at minus this value and the play panel at plus it, each
    /// hidden 5 units further out.
    /// </summary>
    const float column = 15.78f;

    public static GameController Level(out Transform canvas)
    {
      var cam = new GameObject("Main Camera") { tag = "MainCamera" };
      cam.transform.position = new Vector3(0, 0, -10);
      // Size 10 makes the view 20 units high.
      cam.AddComponent<Camera>().orthographicSize = 10;
      cam.AddComponent<CameraScale>();
      cam.AddComponent<ScreenshotController>();
      canvas = new GameObject("Canvas", typeof(Canvas)).transform;
      canvas.SetParent(cam.transform, false);
      // At local z 10 in front of a camera at z -10, the canvas lies in the world's z 0 plane.
      canvas.localPosition = new Vector3(0, 0, 10);

      BuildPanel(canvas);
      var game = new GameObject("GameController");
      GameController gc = game.AddComponent<GameController>();
      GameManager manager = game.AddComponent<GameManager>();
      // Counters fills boCounters for every pack level, and CustomLevelSceneScene replaces them
      // after Level returns.
      PackLevels.Counters(manager);
      game.AddComponent<LevelLoader>();
      game.AddComponent<InputSystem>();
      game.AddComponent<TouchManager>();
      game.AddComponent<SolutionStorage>();

      Prefabs.AddWorld();

      MainSceneScene.AddSoundManager();
      UI("Fader", canvas, 0, 0, 40, 20, typeof(Image), typeof(FadeScene)).GetComponent<Image>().color = new Color(0, 0, 0, 0);
      UI("ErrorMessage", canvas, 0, 8, 20, 1, typeof(Text), typeof(GameMessage));
      gc.pfotoEffect = UI("PhotoEffect", canvas, 0, 0, 40, 20, typeof(Image));
      // The photo effect starts hidden until the controller shows it.
      gc.pfotoEffect.SetActive(false);

      var trash = UI("TrashButton", canvas, column, -8, 2, 2, typeof(Image), typeof(Button));
      // The trash button is its own trash object.
      trash.AddComponent<TrashButton>().trashObject = trash;

      PlayPanel(canvas, gc);
      Dialogs(canvas, gc);
      return gc;
    }

    public static void Build()
    {
      Transform canvas;
      Level(out canvas);
      PackRules(canvas);
      Helps(canvas);
    }

    static GameObject Button(string name, Transform parent, float x, float y, UnityAction action)
    {
      GameObject go = UI(name, parent, x, y, 3, 1.4f, typeof(Image), typeof(Button));
      // A null action leaves the button with no listener, for buttons whose own component handles
      // the press.
      if (action != null)
        go.GetComponent<Button>().onClick.AddListener(action);
      return go;
    }

    static void BuildPanel(Transform canvas)
    {
      // One object carries all four build panel components.
      GameObject panel = UI("BuildPanel", canvas, -column, 0, 4, 20, typeof(PanelMove), typeof(SBPMechanismPanel), typeof(SBBuildPanel), typeof(SBPMain));
      // The main panel gets an empty list of sub-panels.
      panel.GetComponent<SBPMain>().sbBuildPanels = new SBBuildPanel[0];
      PanelMove move = panel.GetComponent<PanelMove>();
      // Shown at ±15.78 and hidden at ±20.78 on either side.
      move.showPositionLeft = -column;
      move.hidePositionLeft = -column - 5;
      move.showPositionRight = column;
      move.hidePositionRight = column + 5;
      canvas.gameObject.AddComponent<PlayUIManager>().buildPanel = panel;

      SBPMechanismPanel mechanism = panel.GetComponent<SBPMechanismPanel>();
      GameObject rect = Button("RectangleButton", panel.transform, 0, 8, mechanism.OnNewRectangle);
      // Each build button gets a BuildCounter set to its kind, and the rectangle, bolt and motor
      // buttons get their own extra component.
      rect.AddComponent<BuildCounter>().type = BuildCounter.BuildObjectType.rectangle;
      rect.AddComponent<RectangleDisable>();
      rect.AddComponent<RectButton>();
      Button("CircleButton", panel.transform, 0, 6.4f, mechanism.OnNewCircle).AddComponent<BuildCounter>().type = BuildCounter.BuildObjectType.circle;
      GameObject bolt = Button("BoltButton", panel.transform, 0, 4.8f, mechanism.OnNewBolt);
      bolt.AddComponent<BuildCounter>().type = BuildCounter.BuildObjectType.bolt;
      bolt.AddComponent<BoltButton>();
      GameObject motor = Button("MotorButton", panel.transform, 0, 3.2f, mechanism.OnNewMotor);
      motor.AddComponent<BuildCounter>().type = BuildCounter.BuildObjectType.motor;
      motor.AddComponent<MotorDisable>();
      motor.AddComponent<MotorButton>();
    }

    static void PlayPanel(Transform canvas, GameController gc)
    {
      GameObject panel = UI("PlayPanel", canvas, column, 0, 4, 20);
      PlayPanel play = panel.AddComponent<PlayPanel>();
      play.rectTransform = (RectTransform)panel.transform;
      // With px 1 the motor controls are laid out in world units, with as many switches as the
      // sandbox has motors.
      MotorControls.Add(play, SandboxSceneScene.motors, 1);
      play.groupButton = UI("GroupPanel", panel.transform, 5, -1, 4, 1, typeof(ImageMove)).GetComponent<ImageMove>();

      // The start button has no listener, and StartPlayButton keeps its play and stop views.
      GameObject start = Button("StartPlayButton", panel.transform, 0, 8, null);
      StartPlayButton spb = start.AddComponent<StartPlayButton>();
      spb.image = start.GetComponent<Image>();
      spb.playView = UI("PlayView", start.transform, 0, 0, 1, 1, typeof(Image));
      spb.stopView = UI("StopView", start.transform, 0, 0, 1, 1, typeof(Image));

      Button("PauseButton", panel.transform, 0, 6.4f, gc.OnPauseButton);
      // An empty noHitLevels leaves no level out of the hint.
      Button("HintButton", panel.transform, 0, 4.8f, gc.OnHint).AddComponent<HintButton>().noHitLevels = new int[0];

      AddRecordButton(Button("RecordButton", panel.transform, 0, 3.2f, null));
    }

    static Dialog Dialog(string name, Transform canvas, out Transform content)
    {
      // Every dialog is 16 by 12 at the canvas centre, and its buttons go into the panel child
      // returned through content.
      GameObject go = UI(name, canvas, 0, 0, 16, 12, typeof(Dialog));
      content = UI(name + "Panel", go.transform, 0, 0, 16, 12, typeof(Image)).transform;
      return go.GetComponent<Dialog>();
    }

    static void Dialogs(Transform canvas, GameController gc)
    {
      Transform content;
      gc.pauseDialog = Dialog("PauseDialog", canvas, out content);
      Button("ResumeButton", content, 0, 2, gc.OnPauseClose);
      Button("PauseRestartButton", content, 0, 0, gc.OnRestartButton);
      Button("PauseExitButton", content, 0, -2, gc.OnExitButton);
      gc.pauseDialog.Show(false);

      Dialog winDialog = Dialog("WinDialog", canvas, out content);
      WinDialog win = winDialog.gameObject.AddComponent<WinDialog>();
      win.dialog = winDialog;
      win.screenshotImage = UI("Screenshot", content, 0, 2, 8, 4.5f, typeof(Image)).GetComponent<Image>();
      // The camera's Screenshoot writes into the same image that the win dialog shows.
      Camera.main.gameObject.AddComponent<Screenshoot>().winDialogImage = win.screenshotImage;
      win.levelText = UI("LevelText", content, 0, 5, 8, 1, typeof(Text)).GetComponent<Text>();
      win.nextButton = Button("NextButton", content, 4, -4, gc.OnNextLevel);
      Button("WinRestartButton", content, 0, -4, gc.OnRestartButton);
      Button("WinExitButton", content, -4, -4, gc.OnExitButton);
      // Each dialog is hidden once it is built.
      winDialog.Show(false);

      Dialog rewarded = Dialog("RewardedRequestDialog", canvas, out content);
      rewarded.gameObject.AddComponent<RewardedRequestDialog>();
      Button("RewardedWatchButton", content, 0, 0, rewarded.GetComponent<RewardedRequestDialog>().OnWatch);
      // The close button hides the dialog through Show(false) directly.
      Button("RewardedCloseButton", content, 0, -4, () => rewarded.Show(false));
      rewarded.Show(false);
    }

    static void PackRules(Transform canvas)
    {
      Transform content;

      Dialog rules = Dialog("PackRulesDialog", canvas, out content);
      PackRulesDialog prd = rules.gameObject.AddComponent<PackRulesDialog>();
      prd.textMessage = UI("RulesText", content, 0, 2, 12, 4, typeof(Text)).GetComponent<Text>();
      // The only rule message belongs to pack 1, level 2.
      prd.packData = new[] { new PackRules { pack = 1, level = 2, message = "Build a bridge for the green square" } };
      Button("RulesCloseButton", content, 0, -4, () => prd.Show(false));
      rules.Show(false);
    }

    static void Helps(Transform canvas)
    {
      StartHelps helps = new GameObject("StartHelps").AddComponent<StartHelps>();

      helps.level1 = UI("HelpLevel1", canvas, 0, 0, 1, 1);
      // The level 1 tutorial and its finger both start inactive.
      helps.level1.SetActive(false);
      HelpLevel1 help1 = helps.level1.AddComponent<HelpLevel1>();
      help1.helpMessage = UI("HelpMessage", helps.level1.transform, 0, 4, 12, 1, typeof(Text)).GetComponent<Text>();
      help1.finger = UI("Finger", helps.level1.transform, 0, 0, 1, 1, typeof(Image));
      help1.finger.SetActive(false);

      // The level 2 pointer sits at (-column, 8), the build panel's top button, and normalPosition
      // keeps that spot.
      helps.level2 = UI("HelpLevel2", canvas, -column, 8, 1, 1, typeof(Image));
      helps.level2.SetActive(false);
      HelpLevel2 help2 = helps.level2.AddComponent<HelpLevel2>();
      help2.anim = helps.level2.AddComponent<Animator>();
      // The Animator stays off until the tutorial turns it on.
      help2.anim.enabled = false;
      help2.anim.AddEvent("enabled", true, "OnStartAnim");
      help2.anim.AddEvent("enabled", true, "OnStartDrag");
      help2.normalPosition = new Vector3(-column, 8, 0);
    }
  }
}
