/*
 * Tests how figures join and move: which rectangles a chain of bolts links, how a touch acts in
 * group, chain and gear modes, and how motors claim and release switches. Each test loads the
 * sandbox scene and builds figures straight from the ObjectBuilder prefabs instead of the build
 * panel. Rect and Bolt put each figure into a fixed state before any input arrives. Input then
 * goes through the Engine mouse and frame calls, with Touch running a whole press, move and
 * release.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player;

[Collection("Engine")]
public class FigureRulesTests
{
  /// <summary>
  /// Passes zero seconds to Player.Load instead of its default half second, so the tests start
  /// building right after the scene loads.
  /// </summary>
  static void Load() => Player.Load("SandboxScene", 0);

  /// <summary>
  /// Press, move and release each get their own frame, so the game sees down, drag and up
  /// separately. When from equals to, this is a tap, which the chain test uses to select a figure.
  /// </summary>
  static void Touch(Vector2 from, Vector2 to)
  {
    Engine.SetMouseWorld(from, true);
    Engine.Frame();
    Engine.SetMouseWorld(to, true);
    Engine.Frame();
    Engine.SetMouseWorld(to, false);
    Engine.Frame();
  }

  static RectController Rect(float x, float y)
  {
    GameObject go = Object.Instantiate(ObjectBuilder.instance.rectangleObject);
    go.transform.position = new Vector3(x, y, 0);
    RectController rc = go.GetComponent<RectController>();
    // SetUselectedState puts the new rectangle into its unselected state, so a later touch starts
    // from there.
    rc.SetUselectedState();
    return rc;
  }

  static BoltController Bolt(float x, float y)
  {
    GameObject go = Object.Instantiate(ObjectBuilder.instance.boltObject);
    // A bolt sits at z -1, while the rectangles sit at z 0.
    go.transform.position = new Vector3(x, y, -1);
    BoltController bc = go.GetComponent<BoltController>();
    // Connect runs before SetConnected, so the bolt is joined to the figures under it before it is
    // put into its connected state.
    bc.Connect();
    bc.SetConnected();
    return bc;
  }

  static void Near(float x, float y, Component figure)
  {
    // The tolerance is 0.01 world units, and the failure message prints the actual position.
    Assert.True(Vector2.Distance(new Vector2(x, y), figure.transform.position) < 0.01f, figure.transform.position.ToString());
  }

  [Fact]
  public void EnumConnectedFollowsBoltsButNotTheBackground()
  {
    Load();
    RectController a = Rect(0, 0), b = Rect(3, 0), c = Rect(6, 0), d = Rect(0, 5);
    Engine.Frame();
    Bolt(1.5f, 0);
    Bolt(4.5f, 0);
    Bolt(0, 5);
    // Starting from the middle rectangle b, the search reaches a through the bolt at 1.5 and c
    // through the bolt at 4.5, so the count of 3 includes b itself.
    List<GameObject> joined = EnumConnected.Enum(b.rect);
    Assert.Equal(3, joined.Count);
    Assert.All(new[] { a.rect, c.rect }, g => Assert.Contains(g, joined));
    // The bolt on d has no second figure under it, so d stays alone rather than being joined to
    // the background.
    Assert.Equal(new[] { d.rect }, EnumConnected.Enum(d.rect));
  }

  [Fact]
  public void GroupModeMovesTheJoinedFiguresUntilTheFingerLifts()
  {
    Load();
    RectController a = Rect(0, 0), b = Rect(3, 0), c = Rect(0, 5);
    Engine.Frame();
    Bolt(1.5f, 0);

    // The drag starts at (-1,0), on a, and goes 3 units down, so a and its bolted partner b both
    // shift by (0,-3), while the unbolted c stays at (0,5).
    Touch(new Vector2(-1, 0), new Vector2(-1, -3));
    Engine.Frame();
    Near(0, -3, a);
    Near(3, -3, b);
    Near(0, 5, c);
    // Moving together neither reparents the figures nor creates a ComplexController.
    Assert.Null(a.transform.parent);
    Assert.Empty(Object.FindObjectsOfType<ComplexController>());

    // After GroupButton is clicked, the same kind of drag moves a alone, and b stays at (3,-3).
    Click("GroupButton");
    Touch(new Vector2(-1, -3), new Vector2(-1, -6));
    Near(0, -6, a);
    Near(3, -3, b);
  }

  [Fact]
  public void ChainModeLaysBoltedCopiesAlongTheFinger()
  {
    Load();
    RectController a = Rect(0, 0);
    Engine.Frame();
    Touch(new Vector2(-1, 0), new Vector2(-1, 0));
    Assert.True(a.isSelected);
    Click("ChainButton");
    Assert.True(GameController.chainMode);

    // One drag of 9 units along x leaves three rectangles, two bolts and one connected set, with a
    // link at (6,0). Chain mode then switches itself off.
    Touch(new Vector2(0, 0), new Vector2(9, 0));
    Engine.Frame();
    RectController[] links = Object.FindObjectsOfType<RectController>();
    Assert.Equal(3, links.Length);
    Assert.Equal(2, Object.FindObjectsOfType<BoltController>().Length);
    Assert.Equal(3, EnumConnected.Enum(a.rect).Count);
    Assert.Contains(links, l => Vector2.Distance(l.rect.transform.position, new Vector2(6, 0)) < 0.01f);
    Assert.False(GameController.chainMode);
  }

  [Fact]
  public void GearModeTurnsEachCopyRoundTheCircle()
  {
    // the finger goes round anticlockwise, then clockwise: the copies turn the same way
    foreach (float way in new[] { 1f, -1f })
    {
      Load();
      // The circle sits at z 0.5, and its circle child is scaled by 1.34.
      GameObject circle = Object.Instantiate(ObjectBuilder.instance.circleObject);
      circle.transform.position = new Vector3(0, 0, 0.5f);
      circle.GetComponent<CircleController>().circle.transform.localScale = Vector3.one * 1.34f;
      RectController rect = Rect(2, 0);
      Engine.Frame();
      Bolt(0.5f, 0);
      Click("GroupButton");
      Touch(new Vector2(3, 0), new Vector2(3, 0));
      Click("GearButton");

      // The finger passes five points from (3,0) to (-3,0), over the top half when way is 1 and,
      // with y flipped, over the bottom half when way is -1.
      foreach (Vector2 at in new[] { new Vector2(3, 0), new Vector2(2.5f, 2), new Vector2(0, 3), new Vector2(-2.5f, 1.5f), new Vector2(-3, 0) })
      {
        Engine.SetMouseWorld(new Vector2(at.x, at.y * way), true);
        Engine.Frame();
      }
      Engine.SetMouseWorld(new Vector2(-3, 0), false);
      Engine.Frame();
      // DeltaAngle maps eulerAngles.z from 0..360 into -180..180. Multiplying by way makes the
      // angles from both directions positive, and sorting puts them in order.
      float[] angles = Object.FindObjectsOfType<RectController>().Select(r => way * Mathf.DeltaAngle(0, r.transform.eulerAngles.z)).OrderBy(z => z).ToArray();
      Assert.Equal(5, angles.Length);
      // Each step is 2·asin(0.25) ≈ 28.96°, the angle that a chord of length 1 spans at radius 2.
      // So the expected angles are about 0, 28.96, 57.91, 86.87 and 115.83, checked to one decimal
      // place.
      for (int i = 0; i < angles.Length; i++)
        Assert.Equal(i * 2 * Mathf.Asin(0.5f / 2) * Mathf.Rad2Deg, angles[i], 1);
    }
  }

  [Fact]
  public void EachNewMotorTakesAFreeSwitchAndGivesItBackWhenDeleted()
  {
    Load();
    // The mouse rests at the origin without being held, so each MotorButton click builds a motor
    // there.
    Engine.SetMouseWorld(new Vector2(0, 0), false);
    Click("MotorButton");
    Click("MotorButton");
    BoltController[] motors = Object.FindObjectsOfType<BoltController>().OrderBy(m => m.motorID).ToArray();
    Assert.Equal(new[] { 0, 1 }, motors.Select(m => m.motorID));
    Assert.True(GameObject.Find("MotorSwitch1").activeSelf);

    Object.DestroyImmediate(motors[0].gameObject);
    // GameObject.Find skips inactive objects, so null means switch 0 was hidden or removed along
    // with its motor. Switch 1 stays.
    Assert.Null(GameObject.Find("MotorSwitch0"));
    Assert.NotNull(GameObject.Find("MotorSwitch1"));
  }
}
