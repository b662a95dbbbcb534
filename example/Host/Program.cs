/*
 * Registers every scene, loads MainScene, then reads commands from standard input one line at a
 * time. It echoes each line with "> ", runs it, and steps the engine one frame, except after scene
 * and wait, which move the engine on themselves. Any exception from a command is printed as an
 * error and the loop goes on until input ends or the application asks to quit.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
  public static class Program
  {
    public static void Main()
    {
      SceneRegistry.RegisterAll();
      Engine.LoadSceneNow("MainScene");
      string line;
      while (!Application.quitRequested && (line = Console.ReadLine()) != null)
      {
        line = line.Trim();
        // Blank lines and lines that start with # are skipped without being echoed.
        if (line.Length == 0 || line.StartsWith("#")) continue;
        Console.WriteLine("> " + line);
        try
        {
          Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e)
        {
          Console.WriteLine("error: " + e.Message);
        }
      }
      Application.Quit();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Run(string[] cmd)
    {
      // Joins every word after the command with single spaces, so names that contain spaces
      // survive: "click Page0/Ico3 by" gives "Page0/Ico3 by".
      string arg = cmd.Length > 1 ? string.Join(" ", cmd, 1, cmd.Length - 1) : "";
      switch (cmd[0])
      {
        case "scene":
          Engine.LoadSceneNow(arg);
          return;
        case "click":
          Click(arg);
          break;
        case "down":
        case "move":
        case "up":
          // down and move hold the button and up releases it, all at world coordinates.
          Engine.SetMouseWorld(new Vector2(F(cmd[1]), F(cmd[2])), cmd[0] != "up");
          break;
        case "put":
          Put(cmd[1], new Vector2(F(cmd[2]), F(cmd[3])));
          break;
        case "key":
          // Key names match KeyCode ignoring case, so "key escape" works.
          Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
          break;
        case "wait":
          Engine.Run(F(arg));
          return;
        case "show":
          Show.Print();
          break;
        default:
          Console.WriteLine("error: unknown command " + cmd[0]);
          break;
      }
      // One frame lets whatever the command started run before the next line is read.
      Engine.Frame();
    }

    static void Put(string name, Vector2 position)
    {
      GameObject go = GameObject.Find(name);
      if (go == null) Console.WriteLine("error: no active object named " + name);
      else go.transform.position = new Vector3(position.x, position.y, go.transform.position.z);
    }

    static void Click(string name)
    {
      GameObject go = GameObject.Find(name);
      if (go == null)
      {
        Console.WriteLine("error: no active object named " + name);
        return;
      }
      Button button = go.GetComponent<Button>();
      Toggle toggle = go.GetComponent<Toggle>();
      if (button != null)
      {
        if (button.interactable) button.onClick.Invoke();
        else Console.WriteLine("error: " + name + " is not interactable");
      }
      else if (toggle != null)
      {
        // Flipping isOn fires the toggle's value-changed listeners.
        if (toggle.interactable) toggle.isOn = !toggle.isOn;
        else Console.WriteLine("error: " + name + " is not interactable");
      }
      else go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
    }
  }
}
