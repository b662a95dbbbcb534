/*
 * Builds the sandbox scene from code. It creates a camera with a scaled canvas child, the left
 * build panels with counted spawn buttons, a GameController object in sandbox mode with per-level
 * object counts and input components, two message texts and the right play panel. Layout is given
 * in world units and converted to canvas pixels through px. PointerTrigger turns a mouse press on
 * its object into down and up events. SandboxSlots.Add looks up the PlayPanel and main camera made
 * here, so Build must run before it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
  // The sandbox: the camera shows 20 world units high; the build panel is the left column, the
  // play panel the right one. The canvas follows the camera, one canvas unit a screen pixel;
  // the layout below is written in world units (px converts).
  public static class SandboxSceneScene
  {
    /// <summary>
    /// Centre x of each side column: the camera shows 10*aspect units on each side of centre, and
    /// the columns sit 2 units in; at 1920x1080 that is 17.78 - 2 = 15.78.
    /// </summary>
    static float column => 10f * Screen.width / Screen.height - 2;
    /// <summary>
    /// Pixels per world unit, for example 1080 / 20 = 54; positions stored from it stay fixed at
    /// the screen size of the build.
    /// </summary>
    static float px => Screen.height / 20f;
    public const int motors = 5;

    public static void Build()
    {
      var cam = new GameObject("Main Camera") { tag = "MainCamera" };
      cam.transform.position = new Vector3(0, 0, -10);
      cam.AddComponent<Camera>().orthographicSize = 10;
      cam.AddComponent<CameraScale>();
      Transform canvas = new GameObject("Canvas", typeof(Canvas)).transform;
      canvas.SetParent(cam.transform, false);
      // Ten units ahead of the camera puts the canvas on world z = 0, and scaling by 1/px makes px
      // canvas units equal one world unit.
      canvas.localPosition = new Vector3(0, 0, 10);
      canvas.localScale = Vector3.one / px;

      BuildPanels(canvas);
      var game = new GameObject("GameController");
      game.AddComponent<GameController>().sandBoxMode = true;
      GameManager manager = game.AddComponent<GameManager>();
      manager.tcurLevel = -1;
      // One counter set per level index, 0 to lastLevel. BuildCounter never changes a count of -1,
      // because it decrements only above zero and increments only below its start, and it leaves
      // that button enabled.
      manager.boCounters = new BuildObjectsCounters[GameManager.lastLevel + 1];
      for (int i = 0; i < manager.boCounters.Length; i++)
        manager.boCounters[i] = new BuildObjectsCounters { rectangle = -1, circle = -1, bolt = -1, motor = motors };
      game.AddComponent<InputSystem>();
      game.AddComponent<TouchManager>();

      Prefabs.AddWorld();

      MainSceneScene.AddSoundManager();
      UI("ErrorMessage", canvas, 0, 8, 20, 1, typeof(Text), typeof(GameMessage));
      UI("BaloonMessage", canvas, 0, 6, 20, 1, typeof(Text), typeof(BaloonMessage));

      PlayPanels(canvas);
    }

    /// <summary>
    /// Scales position and size by px before passing them on: a 3 x 1.4 button at px 54 becomes 162
    /// x 75.6 pixels.
    /// </summary>
    static GameObject UI(string name, Transform parent, float x, float y, float w, float h, params System.Type[] types)
      => Prefabs.UI(name, parent, x * px, y * px, w * px, h * px, types);

    /// <summary>
    /// Every button is 3 x 1.4 units at x 0 of its parent; with a null action no listener is added
    /// here.
    /// </summary>
    static GameObject Button(string name, Transform parent, float y, UnityAction action)
    {
      GameObject go = UI(name, parent, 0, y, 3, 1.4f, typeof(Image), typeof(Button));
      if (action != null)
        go.GetComponent<Button>().onClick.AddListener(action);
      return go;
    }

    static GameObject Icon(string name, Transform parent, bool active)
    {
      GameObject go = UI(name, parent, 0, 0, 1, 1, typeof(Image));
      go.SetActive(active);
      return go;
    }

    /// <summary>
    /// On both sides the hide positions lie 5 units beyond the show positions, more than the 4-unit
    /// panel width; the values are in pixels.
    /// </summary>
    static PanelMove Panel(GameObject go)
    {
      PanelMove move = go.GetComponent<PanelMove>();
      move.showPositionLeft = -column * px;
      move.hidePositionLeft = (-column - 5) * px;
      move.showPositionRight = column * px;
      move.hidePositionRight = (column + 5) * px;
      return move;
    }

    static void Counter(GameObject button, BuildCounter.BuildObjectType type)
    {
      button.AddComponent<BuildCounter>().type = type;
    }

    static void BuildPanels(Transform canvas)
    {
      // Spawn buttons step down 1.6 units from y 8, which leaves 0.2 units between 1.4-unit
      // buttons; y 0 is skipped before the environment button at -1.6.
      GameObject main = UI("SBPMain", canvas, -column, 0, 4, 20, typeof(PanelMove), typeof(SBBuildPanel), typeof(SBPMechanismPanel));
      Panel(main);
      SBPMechanismPanel mechanism = main.GetComponent<SBPMechanismPanel>();
      Counter(Button("RectangleButton", main.transform, 8, mechanism.OnNewRectangle), BuildCounter.BuildObjectType.rectangle);
      Counter(Button("CircleButton", main.transform, 6.4f, mechanism.OnNewCircle), BuildCounter.BuildObjectType.circle);
      Counter(Button("BoltButton", main.transform, 4.8f, mechanism.OnNewBolt), BuildCounter.BuildObjectType.bolt);
      Counter(Button("MotorButton", main.transform, 3.2f, mechanism.OnNewMotor), BuildCounter.BuildObjectType.motor);
      Counter(Button("PenButton", main.transform, 1.6f, mechanism.OnNewPen), BuildCounter.BuildObjectType.pen);

      GameObject env = UI("EnvironmentPanel", canvas, -column, 0, 4, 20, typeof(PanelMove), typeof(SBBuildPanel), typeof(SSBEnvironmentPanel));
      Panel(env);
      // Index 0 matches this panel's place in sbBuildPanels and the 0 passed to OnClickSubMenu and
      // OnClickBack.
      env.GetComponent<SBBuildPanel>().panelIndx = 0;
      SSBEnvironmentPanel e = env.GetComponent<SSBEnvironmentPanel>();
      // actions and names pair by index and must stay the same length. Ten buttons run from y 9
      // down to 9 - 9*1.6 = -5.4, and Back takes the next step at -7.
      UnityAction[] actions = { e.OnStaticRectangle, e.OnStaticCircle, e.OnStaticTriangle, e.OnDynamicRectangle, e.OnDynamicCircle,
        e.OnOrangeRectangle, e.OnOrangeCircle, e.OnDynamicGlass, e.OnDynamicRing, e.OnWater };
      string[] names = { "StaticRectangleButton", "StaticCircleButton", "StaticTriangleButton", "DynamicRectangleButton", "DynamicCircleButton",
        "OrangeRectangleButton", "OrangeCircleButton", "GlassButton", "RingButton", "WaterButton" };
      for (int i = 0; i < actions.Length; i++)
        Button(names[i], env.transform, 9 - i * 1.6f, actions[i]);

      SBPMain sbp = main.AddComponent<SBPMain>();
      sbp.sbBuildPanels = new[] { env.GetComponent<SBBuildPanel>() };
      Button("EnvironmentButton", main.transform, -1.6f, () => sbp.OnClickSubMenu(0));
      Button("BackButton", env.transform, 9 - actions.Length * 1.6f, () => sbp.OnClickBack(0));

      // Placed in world units rather than through px: the world position (column, -8) is kept when
      // it is reparented to the camera, so it moves with the camera instead of the canvas.
      var trash = new GameObject("TrashButton", typeof(RectTransform));
      trash.transform.position = new Vector3(column, -8, 0);
      trash.AddComponent<TrashButton>().trashObject = trash;
      trash.transform.SetParent(canvas.parent, true);
      trash.AddComponent<Image>();
      trash.AddComponent<Button>().onClick.AddListener(mechanism.OnTrash);

      SandboxUIManager ui = canvas.gameObject.AddComponent<SandboxUIManager>();
      ui.mainPanel = main;
      ui.slavePanels = new[] { env };
    }

    static void PlayPanels(Transform canvas)
    {
      GameObject panel = UI("PlayPanel", canvas, column, 0, 4, 20);
      PlayPanel play = panel.AddComponent<PlayPanel>();
      play.rectTransform = (RectTransform)panel.transform;

      GameObject start = Button("StartPlayButton", panel.transform, 8, null);
      StartPlayButton spb = start.AddComponent<StartPlayButton>();
      spb.image = start.GetComponent<Image>();
      spb.playView = Icon("PlayView", start.transform, true);
      spb.stopView = Icon("StopView", start.transform, false);

      MotorControls.Add(play, motors, px);

      GameObject group = Button("GroupButton", panel.transform, -1, null);
      GroupButton gb = group.AddComponent<GroupButton>();
      gb.connectionIcon = Icon("GroupIcon", group.transform, true);
      group.GetComponent<Button>().onClick.AddListener(gb.OnButtonClick);
      // The two positions lie 5 units apart, both at the button's own y of -1.
      play.groupButton = group.AddComponent<ImageMove>();
      play.groupButton.positionOne = new Vector2(0, -1) * px;
      play.groupButton.positionTwo = new Vector2(5, -1) * px;

      GameObject clone = Button("CloneButton", panel.transform, -2.6f, null);
      CloneButton cb = clone.AddComponent<CloneButton>();
      cb.connectionIcon = Icon("CloneIcon", clone.transform, true);
      clone.GetComponent<Button>().onClick.AddListener(cb.OnButtonClick);

      GameObject chain = Button("ChainButton", panel.transform, -4.2f, null);
      ChainButton chb = chain.AddComponent<ChainButton>();
      chb.chainModeOn = Icon("ChainOn", chain.transform, false);
      chb.chainModeOff = Icon("ChainOff", chain.transform, true);

      GameObject gear = Button("GearButton", panel.transform, -5.8f, null);
      GearMode gm = gear.AddComponent<GearMode>();
      gm.gearModeOn = Icon("GearOn", gear.transform, false);
      gm.gearModeOff = Icon("GearOff", gear.transform, true);

      Prefabs.AddRecordButton(Button("RecordButton", panel.transform, -7, null));
    }
  }

  // Stands in for the pin's EventTrigger (pointer down and up on a UI element).
  public class PointerTrigger : MonoBehaviour
  {
    public UnityEvent down = new UnityEvent();
    public UnityEvent up = new UnityEvent();
    private bool pressed;

    /// <summary>
    /// Unity calls this for a press on the object's collider; pressed then waits for Update to see
    /// the left button released.
    /// </summary>
    void OnMouseDown()
    {
      pressed = true;
      down.Invoke();
    }

    void Update()
    {
      // Polling fires up on release even when the pointer has already left the object.
      if (pressed && !Input.GetMouseButton(0))
      {
        pressed = false;
        up.Invoke();
      }
    }
  }
}
