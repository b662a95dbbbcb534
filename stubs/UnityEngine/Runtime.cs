// Stand-in for Unity's engine: Time, Debug, Application, Screen, Camera, Input, Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
  public static class Time
  {
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed at one sixtieth of a second in this stub, unlike Unity, which measures the real time
    /// between frames.
    /// </summary>
    public static float deltaTime => 1f / 60f;
    public static int frameCount { get; internal set; }
  }

  public static class Debug
  {
    public static void Log(object message) => Console.Error.WriteLine(message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
  }

  public static class Application
  {
    public static bool quitRequested { get; private set; }
    public static string lastOpenedURL { get; private set; }
    public static string identifier => "com.game.sandbox";

    public static string persistentDataPath
    {
      get
      {
        string path = Environment.GetEnvironmentVariable("GAME_DATA");
        if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "data");
        Directory.CreateDirectory(path);
        return path;
      }
    }

    public static void Quit()
    {
      quitRequested = true;
      PlayerPrefs.Save();
    }

    /// <summary>
    /// Only records and prints the URL in this stub, unlike Unity, which opens it.
    /// </summary>
    public static void OpenURL(string url)
    {
      lastOpenedURL = url;
      Console.WriteLine("open url: " + url);
    }

    internal static void Clear()
    {
      quitRequested = false;
      lastOpenedURL = null;
    }
  }

  public static class Screen
  {
    /// <summary>
    /// Screen size is fixed at 1280 by 720 in this stub, unlike Unity, which reports the real
    /// window size.
    /// </summary>
    public static int width => 1280;
    public static int height => 720;
  }

  public sealed class Camera : Behaviour
  {
    public float orthographicSize = 5f;

    /// <summary>
    /// Falls back to the first enabled camera when none is tagged MainCamera, unlike Unity, which
    /// returns null in that case.
    /// </summary>
    public static Camera main
    {
      get
      {
        Camera first = null;
        foreach (GameObject go in Engine.SceneObjects())
        {
          if (!go.activeInHierarchy) continue;
          Camera c = go.GetComponent<Camera>();
          if (c == null || !c.enabled) continue;
          if (go.CompareTag("MainCamera")) return c;
          first = first ?? c;
        }
        return first;
      }
    }

    public float aspect => (float)Screen.width / Screen.height;

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
      float unit = orthographicSize * 2 / Screen.height;
      Vector3 c = transform.position;
      return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 w)
    {
      float unit = orthographicSize * 2 / Screen.height;
      Vector3 c = transform.position;
      return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
    }
  }

  public struct Touch
  {
    public int fingerId;
    public Vector2 position;
  }

  public enum KeyCode
  {
    None, Backspace, Tab, Return, Escape, Space, Delete, Menu,
    UpArrow, DownArrow, LeftArrow, RightArrow,
    A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    LeftShift, RightShift, LeftControl, RightControl, Mouse0, Mouse1, Mouse2
  }

  public static class Input
  {
    internal static bool mouseHeld, mouseWasHeld, mouseDown, mouseUp;
    internal static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
    static readonly HashSet<KeyCode> frameKeys = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; internal set; } = new Vector3(Screen.width / 2f, Screen.height / 2f);
    /// <summary>
    /// Touch input is never reported in this stub: the count is always zero and the array is always
    /// empty.
    /// </summary>
    public static int touchCount => 0;
    public static Touch[] touches => new Touch[0];
    public static bool anyKey => mouseHeld || frameKeys.Count > 0;

    /// <summary>
    /// Only button 0 is tracked in this stub, so other buttons always read false, unlike Unity.
    /// </summary>
    public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);

    internal static void BeginFrame()
    {
      mouseDown = mouseHeld && !mouseWasHeld;
      mouseUp = !mouseHeld && mouseWasHeld;
      frameKeys.Clear();
      frameKeys.UnionWith(pressedKeys);
      pressedKeys.Clear();
    }

    internal static void EndFrame()
    {
      mouseWasHeld = mouseHeld;
      mouseDown = mouseUp = false;
      frameKeys.Clear();
    }

    internal static void Clear()
    {
      mouseHeld = mouseWasHeld = mouseDown = mouseUp = false;
      mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f);
      pressedKeys.Clear();
      frameKeys.Clear();
    }
  }

  public static class Resources
  {
    public static Object Load(string path) => Engine.LoadResource(path);
  }
}
