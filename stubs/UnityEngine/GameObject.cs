// Stand-in for Unity's engine: GameObject (components, active state, tags, Find, messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

  public sealed class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    internal bool isAsset;
    bool _activeSelf = true;
    public Transform transform { get; internal set; }
    public string tag = "Untagged";
    public int layer;
    public GameObject gameObject => this;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, false) { }
    public GameObject(string name, params Type[] types) : this(name, false)
    {
      foreach (Type t in types) AddComponent(t);
    }
    internal GameObject(string name, bool asset)
    {
      this.name = name;
      isAsset = asset;
      transform = new Transform();
      transform.gameObject = this;
      components.Add(transform);
      Engine.Register(this);
    }

    internal bool IsAsset => transform.root.gameObject.isAsset;
    public bool activeSelf => _activeSelf;
    public bool activeInHierarchy => _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
      if (_activeSelf == value) return;
      bool was = activeInHierarchy;
      _activeSelf = value;
      if (IsAsset) return;
      if (!was && activeInHierarchy) Engine.Activate(this);
      else if (was && !activeInHierarchy) Engine.Deactivate(this);
    }

    public bool CompareTag(string t) => tag == t;

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type)
    {
      if (type == typeof(RectTransform) || type == typeof(Transform))
      {
        if (type == typeof(RectTransform) && !(transform is RectTransform)) transform.ReplaceWith(new RectTransform());
        return transform;
      }
      foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
        foreach (Type t in new[] { rc.m_Type0, rc.m_Type1 })
          if (t != null && GetComponent(t) == null) AddComponent(t);
      var c = (Component)Activator.CreateInstance(type, true);
      c.gameObject = this;
      components.Add(c);
      if (!IsAsset && activeInHierarchy) Engine.Wake(c);
      return c;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
    public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
    public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
      var res = new List<T>();
      Collect(this, includeInactive, res);
      return res.ToArray();
    }
    static void Collect<T>(GameObject go, bool includeInactive, List<T> res)
    {
      if (!includeInactive && !go.activeInHierarchy) return;
      res.AddRange(go.GetComponents<T>());
      foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, res);
    }
    public T GetComponentInParent<T>()
    {
      for (Transform t = transform; t != null; t = t.parent)
      {
        T c = t.gameObject.GetComponent<T>();
        if (c != null && t.gameObject.activeInHierarchy) return c;
      }
      return default;
    }

    public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
      bool received = false;
      foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) received |= Engine.Call(mb, method, value);
      if (!received && options == SendMessageOptions.RequireReceiver)
        Debug.LogError("SendMessage " + method + " has no receiver!");
    }
    public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);

    public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
    {
      // The options are ignored, so a missing receiver is never logged here, while Unity logs an
      // error for RequireReceiver.
      foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>()) Engine.Call(mb, method, value);
    }
    public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);

    public static GameObject Find(string name)
    {
      string[] path = name.Split('/');
      foreach (GameObject go in Engine.SceneObjects())
      {
        if (!go.activeInHierarchy || go.name != path[path.Length - 1]) continue;
        Transform t = go.transform;
        bool ok = true;
        // With a leading slash, as in "/A", a root object named A is never found here, since the
        // split leaves one more part than the root has parents; Unity reads such a name as a path
        // from the root.
        for (int i = path.Length - 2; i >= 0 && ok; i--)
        {
          t = t.parent;
          ok = t != null && t.name == path[i];
        }
        if (ok) return go;
      }
      return null;
    }
    /// <summary>
    /// An undefined tag gives an empty array here, unlike Unity, which throws.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag)
      => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
  }
}
