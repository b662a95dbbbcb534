/*
 * Tests the sandbox scene through the build panel, using Player.Build, Drag and Click. It covers
 * the state each new part starts in, the environment objects, moving, scaling, rotating, cloning
 * and trashing, and how bolts join and break. It also checks group deletion with its counters and
 * undo, panning the view, play and stop with the motor slider, counter limits, and the checks that
 * refuse play. Motor counts are compared with Host.SandboxSceneScene.motors as the starting
 * allowance.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class SandboxTests
{
  static void Load() => Player.Load("SandboxScene");

  static Vector2 Trash => TrashButton.instance.transform.position;

  [Fact]
  public void MechanismButtonsBuildPartsUnderTheFinger()
  {
    Load();
    // The circle starts selected, while the bolt and the pen built on it start connected. The
    // motor at (0,6) has nothing under it and stays selected, but it takes switch 0 and one from
    // the motor counter.
    GameObject circle = Build("CircleButton", 6, 0);
    Assert.IsType<CircleSelectedState>(circle.GetComponent<FigureSM>().curState);
    Assert.IsType<BoltConnectedState>(Build("BoltButton", 6, 0).GetComponent<FigureSM>().curState);
    Assert.IsType<PenConnectedState>(Build("PenButton", 6, 0.5f).GetComponent<FigureSM>().curState);
    GameObject motor = Build("MotorButton", 0, 6);
    Assert.IsType<BoltSelectedState>(motor.GetComponent<FigureSM>().curState);
    Assert.True(motor.GetComponent<BoltController>().isMotor);
    Assert.True(PlayPanel.instance.motorsSwitch[0].gameObject.activeSelf);
    BuildCounter motors = GameObject.Find("MotorButton").GetComponent<BuildCounter>();
    Assert.Equal(Host.SandboxSceneScene.motors - 1, motors.curCount);
    GameObject rect = Build("RectangleButton", 0, 0);
    Near(Vector2.zero, rect.transform.position);
    Assert.IsType<RectSelectedState>(rect.GetComponent<FigureSM>().curState);

    // Trash removes the rectangle and the motor and gives the motor count back. The circle, bolt
    // and pen remain, so three SerializableObjects are left.
    Click("TrashButton");
    Assert.True(rect == null);
    Assert.True(motor == null);
    Assert.Equal(Host.SandboxSceneScene.motors, motors.curCount);
    Assert.Equal(3, All<SerializableObject>().Length);
  }

  [Fact]
  public void EnvironmentButtonsBuildTheirObjects()
  {
    Load();
    Click("EnvironmentButton");
    Engine.Run(0.5f);
    string[] names = { "StaticRectangleButton", "StaticCircleButton", "StaticTriangleButton", "DynamicRectangleButton", "DynamicCircleButton",
      "OrangeRectangleButton", "OrangeCircleButton", "GlassButton", "RingButton", "WaterButton" };
    var types = new SerializableObject.SerializebleType[] { SerializableObject.SerializebleType.sRectangle, SerializableObject.SerializebleType.sCircle,
      SerializableObject.SerializebleType.sTriangle, SerializableObject.SerializebleType.dRectangle, SerializableObject.SerializebleType.dCircle,
      SerializableObject.SerializebleType.oRect, SerializableObject.SerializebleType.oCircle, SerializableObject.SerializebleType.dGlass,
      SerializableObject.SerializebleType.dRing, SerializableObject.SerializebleType.bRectangle };
    for (int i = 0; i < names.Length; i++)
    {
      // The ten buttons fill two rows at x -8, -3, 2, 7 and 12, with y 4 for the first five and -4
      // for the rest. WaterButton builds a bRectangle.
      Vector2 at = new Vector2(-8 + (i % 5) * 5, i < 5 ? 4 : -4);
      GameObject go = Build(names[i], at.x, at.y);
      Assert.Equal(types[i], go.GetComponent<SerializableObject>().type);
      Near(at, go.transform.position);
    }
    Assert.Equal(names.Length, All<SerializableObject>().Length);
  }

  [Fact]
  public void FiguresAreMovedScaledRotatedClonedAndTrashed()
  {
    Load();
    GameObject rect = Build("RectangleButton", 0, 0);
    RectController rc = rect.GetComponent<RectController>();
    Drag(0, 0, 2, 1);
    Near(new Vector2(2, 1), rect.transform.position);

    // A drag from (4.5,2), right of the moved rectangle, widens its sprite to 5.
    Drag(4.5f, 2, 5.5f, 2);
    Assert.Equal(5f, rc.rect.GetComponent<SpriteRenderer>().size.x, 2);

    Vector2 ico = rc.rotate.ico.transform.position;
    Drag(ico.x, ico.y, ico.x, ico.y + 2);
    Assert.NotEqual(0f, rect.transform.eulerAngles.z);

    Click("CloneButton");
    Assert.True(GameManager.cloneMode);
    // In clone mode, the next rectangle copies the width of 5 and the rotation.
    GameObject copy = Build("RectangleButton", 0, -6);
    Assert.Equal(5f, copy.GetComponent<RectController>().rect.GetComponent<SpriteRenderer>().size.x, 2);
    Assert.Equal(rect.transform.eulerAngles.z, copy.transform.eulerAngles.z, 2);

    Drag(0, -6, Trash.x, Trash.y);
    // The original is dragged by its rect child's position, which follows the earlier moves.
    Drag(rc.rect.transform.position.x, rc.rect.transform.position.y, Trash.x, Trash.y);
    Assert.Empty(All<RectController>());
  }

  [Fact]
  public void BoltJoinsOverlappingFiguresThatThenMoveTogether()
  {
    Load();
    GameObject a = Build("RectangleButton", 0, 0);
    GameObject b = Build("RectangleButton", 2, 0);
    // The bolt at (1,0) overlaps both rectangles and gets a hinge to one of them. The pen at
    // (-1,0) attaches to a's rect.
    BoltController bolt = Build("BoltButton", 1, 0).GetComponent<BoltController>();
    Assert.IsType<BoltConnectedState>(bolt.sm.curState);
    Assert.NotNull(bolt.hinge);
    Assert.Contains(bolt.connectedTo.GetComponentInParent<RectController>().gameObject, new[] { a, b });
    PenController pen = Build("PenButton", -1, 0).GetComponent<PenController>();
    Assert.Equal(a.GetComponent<RectController>().rect, pen.connectedTo);

    // Dragging a by (1,1) carries b with it through the bolt, giving (1,1) and (3,1).
    Drag(-1.8f, 0, -0.8f, 1);
    Near(new Vector2(1, 1), a.transform.position);
    Near(new Vector2(3, 1), b.transform.position);

    // Dragging the bolt from (2,1) into empty space unjoins it: it is selected, shows an error
    // highlight, has no connection and leaves no hinge.
    Drag(2, 1, 8, 6);
    Assert.IsType<BoltSelectedState>(bolt.sm.curState);
    Assert.True(bolt.GetComponent<Highlight>().errorState);
    Assert.Null(bolt.connectedTo);
    Assert.Empty(All<HingeJoint2D>());
  }

  [Fact]
  public void AGroupDroppedOnTheTrashIsDeletedWithItsJointsAndRedoneSo()
  {
    Load();
    Build("RectangleButton", 0, 0);
    Build("RectangleButton", 2, 0);
    Build("MotorButton", 1, 0);
    Build("CircleButton", 4.5f, 0);
    Build("BoltButton", 3.8f, 0);
    var counted = new System.Collections.Generic.List<object>();
    EventManager.Subscribe(ObjectBuilder.eOnDestroyBuldObject, counted.Add);
    // The motor joins a to b, and the bolt at 3.8 joins b to the circle, so dropping a on the
    // trash deletes all five. The motor count is restored.
    Drag(-1.8f, 0, Trash.x, Trash.y);
    Assert.Empty(All<SerializableObject>());
    Assert.Equal(Host.SandboxSceneScene.motors, GameObject.Find("MotorButton").GetComponent<BuildCounter>().curCount);
    // each trashed figure gives its own counter back: the circle as a circle
    Assert.Equal(2, counted.Count(t => (BuildCounter.BuildObjectType)t == BuildCounter.BuildObjectType.rectangle));
    Assert.Single(counted, BuildCounter.BuildObjectType.circle);
    Click("UndoButton");
    // Undo then redo repeats the deletion, leaving nothing.
    Click("RedoButton");
    Assert.Empty(All<SerializableObject>());
  }

  [Fact]
  public void TouchOnEmptySpaceDragsTheViewAndOnAFigureMovesIt()
  {
    Load();
    GameObject rect = Build("RectangleButton", 0, 0);
    Vector2 from = Camera.main.WorldToScreenPoint(new Vector3(6, 6));
    // The screen offset is (2,1) units at Screen.height/20 pixels per unit. Dragging empty space
    // by it moves the camera to (2,1).
    Vector2 to = from - new Vector2(2, 1) * Screen.height / 20;
    foreach (var (at, held) in new[] { (from, true), (to, true), (to, false) })
    {
      Engine.SetMouse(at, held);
      Engine.Frame();
    }
    Near(new Vector2(2, 1), Camera.main.transform.position);

    // A drag that starts on the rectangle moves the figure and leaves the camera where it was.
    Drag(0, 0, -1, 0);
    Near(new Vector2(-1, 0), rect.transform.position);
    Near(new Vector2(2, 1), Camera.main.transform.position);
  }

  static StartPlayButton Play()
  {
    Click("StartPlayButton");
    return StartPlayButton.instance;
  }

  [Fact]
  public void PlayRunsTheMotorFromTheSliderAndStopEndsIt()
  {
    Load();
    Build("RectangleButton", 0, 0);
    Build("RectangleButton", 2, 0);
    BoltController motor = Build("MotorButton", 1, 0).GetComponent<BoltController>();
    Assert.IsType<BoltConnectedState>(motor.sm.curState);

    Assert.False(Play().isPlay);
    Assert.False(GameManager.isBuildMode);
    Assert.True(GameObject.Find("MotorSlider") != null);
    Click("MotorSwitch0");
    // During play, switch 0 turns on the motor's active marker.
    Assert.True(motor.active.activeSelf);

    Vector2 pin = MotorRotate.instance.transform.position;
    Mouse(pin.x, pin.y, true);
    Mouse(pin.x + 2, pin.y, true);
    // Dragging 2 units from the slider pin sets the hinge speed to maxSpeed, and releasing drops
    // it to 0.
    Assert.Equal(motor.maxSpeed, motor.hinge.motor.motorSpeed, 2);
    Mouse(pin.x + 2, pin.y, false);
    Assert.Equal(0f, motor.hinge.motor.motorSpeed);

    // The second click stops play and returns to build mode.
    Assert.True(Play().isPlay);
    Assert.True(GameManager.isBuildMode);
    Assert.False(motor.active.activeSelf);
  }

  [Fact]
  public void StopPutsTheBodiesBackAsTheyWere()
  {
    Load();
    RectController rc = Build("RectangleButton", 0, 0).GetComponent<RectController>();
    Play();
    // A body is dynamic during play. Stop puts back its saved position, its angle and its static
    // type.
    Assert.Equal(RigidbodyType2D.Dynamic, rc.rect.GetComponent<Rigidbody2D>().bodyType);
    rc.rect.transform.position = new Vector3(3, -5, 0);
    rc.rect.transform.rotation = Quaternion.Euler(0, 0, 40);
    Play();
    Near(Vector2.zero, rc.rect.transform.position);
    Assert.Equal(0f, rc.rect.transform.eulerAngles.z, 2);
    Assert.Equal(RigidbodyType2D.Static, rc.rect.GetComponent<Rigidbody2D>().bodyType);
  }

  [Fact]
  public void CounterStopsAPartAtItsLimitAndGivesItBack()
  {
    Load();
    BuildCounter motors = GameObject.Find("MotorButton").GetComponent<BuildCounter>();
    // Motors are laid out at x -10, -3 and 4, three at y 6 and the rest at y -2, until the counter
    // reaches 0 and disables the button.
    for (int i = 0; i < Host.SandboxSceneScene.motors; i++)
      Build("MotorButton", -10 + i % 3 * 7, i < 3 ? 6 : -2);
    Assert.Equal(0, motors.curCount);
    Assert.False(motors.GetComponent<Button>().interactable);
    Assert.Equal(-1, GameObject.Find("RectangleButton").GetComponent<BuildCounter>().curCount);

    // Trashing the motor at (-10,6) gives one motor back and hides switch 0. The restore event
    // then refills the whole allowance.
    Drag(-10, 6, Trash.x, Trash.y);
    Assert.Equal(1, motors.curCount);
    Assert.True(motors.GetComponent<Button>().interactable);
    Assert.False(PlayPanel.instance.motorsSwitch[0].gameObject.activeSelf);

    EventManager.SetEvent(BuildCounter.eOnRestoreCounter, null);
    Assert.Equal(Host.SandboxSceneScene.motors, motors.curCount);
  }

  [Fact]
  public void OverlapOrALooseBoltRefusesPlay()
  {
    Load();
    Build("RectangleButton", 0, 0);
    Click("EnvironmentButton");
    Engine.Run(0.5f);
    // The static rectangle at (1,0.5) overlaps the rectangle at the origin, so play is refused and
    // build mode stays on.
    Build("StaticRectangleButton", 1, 0.5f);
    Engine.Frame();
    Assert.True(Play().isPlay);
    Assert.Equal("Objects overlap!", GameObject.Find("ErrorMessage").GetComponent<Text>().text);
    Assert.True(GameManager.isBuildMode);

    Drag(1, 0.5f, 8, 6);
    // Once the overlap is moved away, a lone bolt at (-6,-6) still refuses play.
    Build("BoltButton", -6, -6);
    Engine.Frame();
    Assert.True(Play().isPlay);
    Assert.Equal("A bolt must join two figures!", GameObject.Find("ErrorMessage").GetComponent<Text>().text);

    // Trash removes the selected lone bolt, after which play starts. After 0.6 s the error text is
    // empty again.
    Click("TrashButton");
    Assert.False(Play().isPlay);
    Engine.Run(0.6f);
    Assert.Equal("", GameObject.Find("ErrorMessage").GetComponent<Text>().text);
  }

  [Fact]
  public void AJoinedPairStillPlaysAfterAnUndo()
  {
    Load();
    BuildJoinedPair();
    Build("RectangleButton", 0, -5);
    // Undo removes only the third rectangle. The bolted pair still passes the play checks.
    Click("UndoButton");
    Assert.Equal(3, All<SerializableObject>().Length);
    Assert.False(Play().isPlay);
  }
}
