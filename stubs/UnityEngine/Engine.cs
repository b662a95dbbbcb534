// Stand-in for Unity's engine: the frame loop that runs the scripts (not a Unity class).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public static class Engine
  {
    static readonly List<GameObject> objects = new List<GameObject>();
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
    static readonly List<Coroutine> coroutines = new List<Coroutine>();
    internal static readonly List<Object> destroyQueue = new List<Object>();
    internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
    internal static readonly List<(GameObject go, string method, int frame)> nextFrameMessages = new List<(GameObject, string, int)>();
    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    internal static string pendingScene;
    internal static string activeScene = "";

    public static event Action OnFrame;

    public static void RegisterScene(string name, Action build) => scenes[name] = build;
    public static void RegisterResource(string path, Object asset) => resources[path] = asset;
    internal static Object LoadResource(string path) => resources.TryGetValue(path, out Object o) ? o : null;

    public static GameObject CreatePrefab(string name) => new GameObject(name, true);

    public static void LoadSceneNow(string name)
    {
      LoadScene(name);
      Frame();
    }

    static void LoadScene(string name)
    {
      pendingScene = null;
      foreach (GameObject go in objects.ToList())
        if (!go.destroyed && !go.isAsset && go.transform.parent == null) DestroyNow(go);
      activeScene = name;
      if (scenes.TryGetValue(name, out Action build)) build();
    }

    public static void Frame()
    {
      Time.frameCount++;
      Time.time += Time.deltaTime;
      Input.BeginFrame();
      if (Input.mouseDown && Camera.main != null)
      {
        RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hits.Length > 0) hits[0].collider.gameObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
      }

      foreach (MonoBehaviour mb in Live<MonoBehaviour>())
        if (!mb.started && mb.awoken && !mb.destroyed && mb.isActiveAndEnabled)
        {
          mb.started = true;
          Call(mb, "Start", null);
        }
      foreach (MonoBehaviour mb in Live<MonoBehaviour>())
        if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, "Update", null);

      foreach (var m in nextFrameMessages.Where(m => m.frame < Time.frameCount).ToList())
      {
        nextFrameMessages.Remove(m);
        if (m.go && m.go.activeInHierarchy) m.go.SendMessage(m.method, null, SendMessageOptions.DontRequireReceiver);
      }
      foreach (Coroutine co in coroutines.ToList()) Step(co);
      coroutines.RemoveAll(c => c.done);
      foreach (var inv in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
      {
        invokes.Remove(inv);
        if (inv.owner && inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method, null);
      }
      OnFrame?.Invoke();
      foreach (MonoBehaviour mb in Live<MonoBehaviour>())
        if (mb.isActiveAndEnabled && mb.GetComponent<Camera>() != null) Call(mb, "OnPostRender", null);

      foreach (Object d in destroyQueue.ToList())
      {
        destroyQueue.Remove(d);
        if (d) DestroyNow(d);
      }
      objects.RemoveAll(g => g.destroyed);
      if (pendingScene != null) LoadScene(pendingScene);
      Input.EndFrame();
    }

    public static void Run(float seconds)
    {
      int frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
      for (int i = 0; i < frames; i++) Frame();
    }

    public static void SetMouse(Vector2 screenPoint, bool held)
    {
      Input.mousePosition = screenPoint;
      Input.mouseHeld = held;
    }

    public static void SetMouseWorld(Vector2 worldPoint, bool held)
    {
      Camera cam = Camera.main ?? throw new InvalidOperationException("no camera in the scene");
      SetMouse(cam.WorldToScreenPoint(worldPoint), held);
    }

    public static void PressKey(KeyCode key) => Input.pressedKeys.Add(key);

    public static void Reset()
    {
      foreach (GameObject go in SceneObjects()) if (go.transform.parent == null) DestroyNow(go);
      objects.Clear();
      coroutines.Clear();
      destroyQueue.Clear();
      invokes.Clear();
      nextFrameMessages.Clear();
      pendingScene = null;
      activeScene = "";
      Time.time = 0;
      Time.frameCount = 0;
      Input.Clear();
      PlayerPrefs.Clear();
      Application.Clear();
    }

    internal static void Register(GameObject go) => objects.Add(go);
    internal static IEnumerable<GameObject> SceneObjects() => objects.ToList().Where(g => !g.destroyed && !g.IsAsset);
    static IEnumerable<T> Live<T>() where T : Component
      => SceneObjects().SelectMany(g => g.components.OfType<T>().ToList()).Where(c => !c.destroyed).ToList();

    static IEnumerable<GameObject> Hierarchy(GameObject go)
    {
      yield return go;
      foreach (Transform c in go.transform.children.ToList())
        foreach (GameObject g in Hierarchy(c.gameObject)) yield return g;
    }

    internal static void Wake(Component c)
    {
      c.awoken = true;
      if (!(c is MonoBehaviour mb)) return;
      Call(mb, "Awake", null);
      if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
    }

    internal static void Activate(GameObject root)
    {
      foreach (GameObject go in Hierarchy(root).ToList())
      {
        if (!go.activeInHierarchy) continue;
        foreach (Component c in go.components.ToList())
        {
          if (c.destroyed) continue;
          if (!c.awoken) Wake(c);
          else if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnEnable", null);
        }
      }
    }

    internal static void Deactivate(GameObject go)
    {
      foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
        if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
      StopCoroutinesOf(go);
      foreach (Transform c in go.transform.children.ToList())
        if (c.gameObject.activeSelf) Deactivate(c.gameObject);
    }

    internal static void DestroyNow(Object obj)
    {
      if (obj.destroyed) return;
      if (obj is GameObject root)
      {
        bool active = root.activeInHierarchy;
        List<GameObject> gos = Hierarchy(root).Reverse().ToList();
        List<Component> comps = gos.SelectMany(go => go.components.ToList()).ToList();
        foreach (Component c in comps) DestroyComponent(c, active && c.gameObject.activeInHierarchy, false);
        foreach (GameObject go in gos) StopCoroutinesOf(go);
        foreach (Component c in comps) c.destroyed = true;
        root.transform.m_Parent?.children.Remove(root.transform);
        root.transform.m_Parent = null;
        foreach (GameObject go in Hierarchy(root).ToList()) go.destroyed = true;
      }
      else if (obj is Component c && !(c is Transform))
      {
        DestroyComponent(c, c.gameObject.activeInHierarchy);
        c.gameObject.components.Remove(c);
      }
      else obj.destroyed = true;
    }

    static void DestroyComponent(Component c, bool active, bool mark = true)
    {
      if (c.destroyed) return;
      if (c is MonoBehaviour mb && mb.awoken)
      {
        if (active && mb.enabled) Call(mb, "OnDisable", null);
        Call(mb, "OnDestroy", null);
        StopCoroutines(mb);
      }
      c.destroyed = mark;
    }

    internal static bool Call(Component target, string name, object arg)
    {
      Type type = target.GetType();
      if (!methods.TryGetValue((type, name), out MethodInfo m))
      {
        for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
          m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
               .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
        methods[(type, name)] = m;
      }
      if (m == null) return false;
      try
      {
        object res = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
        // Any called method that returns an IEnumerator runs as a coroutine here, Update and Awake
        // included, which Unity refuses to run as coroutines.
        if (res is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
      }
      catch (TargetInvocationException ex)
      {
        Debug.LogException(ex.InnerException);
      }
      return true;
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
    {
      var co = new Coroutine { owner = owner };
      co.stack.Push(routine);
      coroutines.Add(co);
      Step(co);
      co.startFrame = Time.frameCount;
      return co;
    }

    static void Step(Coroutine co)
    {
      if (co.done || co.startFrame == Time.frameCount) return;
      if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
      if (co.waitFor != null && !co.waitFor.done) return;
      if (co.waitUntil > Time.time + 1e-4f) return;
      co.waitFor = null;
      while (co.stack.Count > 0)
      {
        IEnumerator top = co.stack.Peek();
        bool more;
        try { more = top.MoveNext(); }
        catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
        if (co.done) return;
        if (!more) { co.stack.Pop(); continue; }
        object y = top.Current;
        if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
        // Every other yielded value, null included, waits for the next frame, so nothing here
        // resumes later in the same frame the way Unity's end-of-frame wait does.
        if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
        else if (y is Coroutine other) co.waitFor = other;
        return;
      }
      co.done = true;
    }

    internal static void StopCoroutines(MonoBehaviour owner)
    {
      foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
    }

    static void StopCoroutinesOf(GameObject go)
    {
      foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner.gameObject, go)) co.done = true;
    }
  }
}
