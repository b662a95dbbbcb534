// Stand-in for Unity's engine: Component, Behaviour, MonoBehaviour, coroutines, attributes.
using System;
using System.Collections;

namespace UnityEngine
{
  public class Component : Object
  {
    [NonSerialized] public GameObject gameObject;
    [NonSerialized] internal bool awoken, started;
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public bool CompareTag(string t) => gameObject.CompareTag(t);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public Component GetComponent(Type type) => gameObject.GetComponent(type);
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
      => gameObject.SendMessage(method, value, options);
    public void SendMessage(string method, SendMessageOptions options) => gameObject.SendMessage(method, null, options);
    public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
      => gameObject.BroadcastMessage(method, value, options);
    public void BroadcastMessage(string method, SendMessageOptions options) => gameObject.BroadcastMessage(method, null, options);
  }

  public class Behaviour : Component
  {
    [SerializeField] bool m_Enabled = true;
    public bool enabled
    {
      get => m_Enabled;
      set
      {
        if (m_Enabled == value) return;
        m_Enabled = value;
        EnabledChanged();
        if (awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable", null);
      }
    }
    public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    internal virtual void EnabledChanged() { }
  }

  public class MonoBehaviour : Behaviour
  {
    /// <summary>
    /// A coroutine started on an inactive object ends without running a step in this stub; Unity
    /// refuses to start it and logs an error.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StopAllCoroutines() => Engine.StopCoroutines(this);
    public void Invoke(string method, float time) => Engine.invokes.Add((this, method, Time.time + time));
  }

  public sealed class Coroutine
  {
    internal MonoBehaviour owner;
    internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
    internal float waitUntil;
    internal Coroutine waitFor;
    internal bool done;
    internal int startFrame = -1;
  }

  public sealed class WaitForSeconds
  {
    internal float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
  }

  public class ScriptableObject : Object
  {
    /// <summary>
    /// Awake and OnEnable are not called on the new instance here, while Unity's CreateInstance
    /// calls both.
    /// </summary>
    public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
  }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class SerializeField : Attribute { }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public sealed class RequireComponent : Attribute
  {
    public Type m_Type0, m_Type1;
    public RequireComponent(Type t) { m_Type0 = t; }
    public RequireComponent(Type t0, Type t1) { m_Type0 = t0; m_Type1 = t1; }
  }
}
