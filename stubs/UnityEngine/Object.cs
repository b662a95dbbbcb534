// Stand-in for Unity's engine: Object (null when destroyed, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public class Object
  {
    internal bool destroyed;
    string _name = "";
    public virtual string name { get => _name; set => _name = value; }

    static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b)
    {
      bool an = IsNull(a), bn = IsNull(b);
      if (an || bn) return an && bn;
      return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);
    public override bool Equals(object o) => o is Object x ? this == x : (o == null && destroyed);
    public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
    public override string ToString() => name + " (" + GetType().Name + ")";

    public static void Destroy(Object obj)
    {
      if (!IsNull(obj)) Engine.destroyQueue.Add(obj);
    }
    public static void DestroyImmediate(Object obj)
    {
      if (IsNull(obj)) return;
      Engine.DestroyNow(obj);
    }

    public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original, null, null);
    public static Object Instantiate(Object original) => Clone.Instantiate(original, null, null);

    public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
    public static Object[] FindObjectsOfType(Type type)
    {
      var res = new List<Object>();
      foreach (GameObject go in Engine.SceneObjects())
      {
        if (!go.activeInHierarchy) continue;
        if (type.IsInstanceOfType(go)) res.Add(go);
        foreach (Component c in go.components)
          if (type.IsInstanceOfType(c)) res.Add(c);
      }
      return res.ToArray();
    }
  }
}
