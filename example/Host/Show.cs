/*
 * Writes a plain-text snapshot of the running scene to the console. It lists the scene name, open
 * dialogs, visible non-empty texts, the overlay's own output and toggles. It then lists each
 * SerializableObject with position, size, rotation and joint, pen, error and selection details,
 * followed by level sheet numbers and build counters. Numbers go through N so the output does not
 * depend on locale.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
  public static class Show
  {
    /// <summary>
    /// Invariant culture with at most two decimals and trailing zeros dropped: 3.14159 gives "3.14"
    /// and 2.0 gives "2".
    /// </summary>
    static string N(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    static string Name(GameObject go) => go == null ? "-" : go.name;

    public static void Print()
    {
      Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
      foreach (Dialog d in UnityEngine.Object.FindObjectsOfType<Dialog>())
      {
        // A dialog counts as open when any direct child is active; break prints it only once.
        foreach (Transform child in d.transform)
        {
          if (child.gameObject.activeSelf)
          {
            Console.WriteLine("dialog " + d.name + " open");
            break;
          }
        }
      }
      foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
      {
        if (!string.IsNullOrEmpty(t.text) && Overlay.Seen(t))
          Console.WriteLine("text " + t.name + ": " + t.text);
      }
      Overlay.Print();
      foreach (Toggle t in UnityEngine.Object.FindObjectsOfType<Toggle>())
        Console.WriteLine("toggle " + t.name + " " + (t.isOn ? "on" : "off"));
      foreach (SerializableObject so in UnityEngine.Object.FindObjectsOfType<SerializableObject>())
      {
        Transform body = so.body != null ? so.body.transform : so.transform;
        SpriteRenderer sr = body.GetComponent<SpriteRenderer>();
        // Sprite size times world scale, or the world scale alone when there is no sprite; circles
        // instead report the unscaled sprite size.
        Vector2 size = sr != null ? new Vector2(sr.size.x * body.lossyScale.x, sr.size.y * body.lossyScale.y) : (Vector2)body.lossyScale;
        if (so.GetComponent<CircleController>() != null)
          size = sr.size;
        string line = "object " + so.type + " " + so.name + " at " + N(body.position.x) + "," + N(body.position.y)
          + " size " + N(size.x) + "x" + N(size.y) + " rotation " + N(body.eulerAngles.z);
        BoltController bc = so.GetComponent<BoltController>();
        if (bc != null)
          line += " joins " + Name(bc.connectedFrom) + " and " + Name(bc.connectedTo);
        if (bc != null && bc.isMotor && bc.hinge != null)
          line += " motor speed " + N(bc.hinge.motor.motorSpeed) + (bc.hinge.useMotor ? " on" : " off");
        PenController pc = so.GetComponent<PenController>();
        if (pc != null)
          line += " draws on " + Name(pc.connectedTo);
        Highlight h = body.GetComponent<Highlight>();
        if (h != null && h.errorState)
          line += " error";
        FigureSM sm = so.GetComponent<FigureSM>();
        // Selection is read from whether the current state's type name contains "Selected".
        if (sm != null && sm.curState != null && sm.curState.GetType().Name.Contains("Selected"))
          line += " selected";
        Console.WriteLine(line);
      }
      foreach (MenuPoints m in UnityEngine.Object.FindObjectsOfType<MenuPoints>())
        Console.WriteLine("level sheet " + (Array.FindIndex(m.points, p => p.color == m.activeColor) + 1) + " of " + m.points.Length);
      foreach (BuildCounter c in UnityEngine.Object.FindObjectsOfType<BuildCounter>())
        Console.WriteLine("counter " + c.type + " " + c.curCount);
    }
  }
}
