using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// the tests' player: a fresh game, a scene loaded, the mouse, the buttons, a part built from the panel
static class Player
{
  /// <summary>
  /// Every field set here is static and survives from the previous test unless set again. True on a
  /// lock means locked.
  /// </summary>
  internal static void Reset()
  {
    Engine.Reset();
    EventManager.Clear();
    GameManager.curPack = 1;
    GameManager.curLevel = 1;
    GameManager.curLevelsPack = null;
    GameManager.startByHint = false;
    GameController.inRecord = false;
    CustomLevelsManager.curLevel = null;
    CustomLevelsManager.fromEditor = false;
    PlayerData.levelsData = null;
    PlayerData.communitySort.val = 0;
    PlayerData.isAds.val = true;
    PlayerData.isPremiumLock.val = true;
    PlayerData.isEditorLock.val = true;
    PlayerData.lockLevels.val = true;
    PlayerData.lastOpenedLevel.val = 1;
    // This pack's levels are numbered from its shift, so its first level is the shift plus 1.
    PlayerData.OneChainPack.lastOpenedLevel.val = PlayerData.OneChainPack.levelNumberShift + 1;
    Host.SceneRegistry.RegisterAll();
  }

  internal static void Load(string scene, float seconds = 0.5f)
  {
    Reset();
    Engine.LoadSceneNow(scene);
    Engine.Run(seconds);
  }

  internal static string Scene => SceneManager.GetActiveScene().name;

  internal static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

  /// <summary>
  /// Compares x and y only, because the Vector3 loses z when converted to Vector2.
  /// </summary>
  internal static void Near(Vector2 expected, Vector3 actual) => Assert.True(Vector2.Distance(expected, actual) < 0.01f, expected + " != " + actual);

  internal static void Mouse(float x, float y, bool held)
  {
    Engine.SetMouseWorld(new Vector2(x, y), held);
    Engine.Frame();
  }

  internal static void Drag(float x0, float y0, float x1, float y1)
  {
    Mouse(x0, y0, true);
    // The midpoint frame makes the move a drag seen over more than one frame before the release.
    Mouse((x0 + x1) / 2, (y0 + y1) / 2, true);
    Mouse(x1, y1, true);
    Mouse(x1, y1, false);
  }

  // a Button's onClick, a Toggle's flip, else OnMouseDown; then the frames of the given seconds
  internal static void Click(string name, float seconds = 0)
  {
    GameObject go = GameObject.Find(name);
    Assert.True(go != null, name);
    if (go.GetComponent<Button>() is Button button)
    {
      // onClick.Invoke ignores interactable, so a disabled button would fire without this check.
      Assert.True(button.interactable, name);
      button.onClick.Invoke();
    }
    else if (go.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = !toggle.isOn;
    else go.SendMessage("OnMouseDown");
    Engine.Run(seconds);
  }

  /// <summary>
  /// For example, camera at x 0 with aspect 16/9 gives 0 + 2 - 17.78 = -15.78.
  /// </summary>
  internal static float panelX => Camera.main.transform.position.x + 2 - 10 * Camera.main.aspect;

  // press on the build panel, click the part's button, drag the new part to x, y and release
  internal static GameObject Build(string button, float x, float y)
  {
    SerializableObject[] before = All<SerializableObject>();
    Mouse(panelX, 0, true);
    Click(button);
    // Exactly one new part must appear. None or several make Single throw.
    GameObject part = All<SerializableObject>().Except(before).Single().gameObject;
    Mouse(x, y, true);
    Mouse(x, y, false);
    return part;
  }

  internal static void BuildJoinedPair()
  {
    Build("RectangleButton", 0, 0);
    Build("RectangleButton", 2, 0);
    Build("BoltButton", 1, 0);
  }

  // the stand-in has no physics: put the green square into the yellow zone as the mechanism would
  internal static void GreenToYellow()
  {
    Object.FindObjectOfType<GreenFigure>().transform.position = Object.FindObjectOfType<YellowController>().transform.position;
    Engine.Run(4f);
  }
}
