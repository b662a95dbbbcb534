// Stand-in for Unity's engine: Instantiate's copy of a hierarchy, references pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  static class Clone
  {
    static readonly Assembly stubs = typeof(Clone).Assembly;
    static readonly object Skip = new object();

    internal static Object Instantiate(Object original, Transform parent, (Vector3 pos, Quaternion rot)? place)
    {
      if (original is GameObject go) return CloneTree(go, parent, place);
      if (original is Component c)
      {
        GameObject copy = CloneTree(c.gameObject, parent, place);
        return copy.components[c.gameObject.components.IndexOf(c)];
      }
      if (original is ScriptableObject so)
      {
        var map = new Dictionary<object, object>();
        var res = (Object)Activator.CreateInstance(so.GetType(), true);
        CopyFields(so, res, map);
        res.name = so.name + "(Clone)";
        return res;
      }
      throw new ArgumentException("Instantiate: cannot clone " + original);
    }

    static GameObject CloneTree(GameObject original, Transform parent, (Vector3 pos, Quaternion rot)? place)
    {
      var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
      GameObject root = CreateShells(original, map);
      root.name = original.name + "(Clone)";
      foreach (var pair in map.ToList())
        if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
      if (parent != null) root.transform.SetParent(parent, false);
      if (place != null)
      {
        root.transform.position = place.Value.pos;
        root.transform.rotation = place.Value.rot;
      }
      if (!root.IsAsset && root.activeInHierarchy) Engine.Activate(root);
      return root;
    }

    static GameObject CreateShells(GameObject src, Dictionary<object, object> map)
    {
      var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
      if (!src.activeSelf) go.SetActive(false);
      map[src] = go;
      if (src.transform is RectTransform) go.AddComponent<RectTransform>();
      Transform st = src.transform, t = go.transform;
      t.m_LocalPosition = st.m_LocalPosition;
      t.m_LocalAngle = st.m_LocalAngle;
      t.m_LocalScale = st.m_LocalScale;
      map[st] = t;
      foreach (Component c in src.components)
      {
        if (c is Transform || c.destroyed) continue;
        var copy = (Component)Activator.CreateInstance(c.GetType(), true);
        copy.gameObject = go;
        go.components.Add(copy);
        map[c] = copy;
      }
      foreach (Transform child in st.children)
      {
        GameObject cc = CreateShells(child.gameObject, map);
        cc.transform.m_Parent = t;
        t.children.Add(cc.transform);
      }
      return go;
    }

    static IEnumerable<FieldInfo> Fields(Type type)
    {
      for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
          if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (t.Assembly == stubs || f.IsPublic || f.IsDefined(typeof(SerializeField))))
            yield return f;
    }

    static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
    {
      foreach (FieldInfo f in Fields(src.GetType()))
      {
        object v = Value(f.GetValue(src), map, depth, f.DeclaringType.Assembly == stubs);
        if (v != Skip) f.SetValue(dst, v);
      }
    }

    static object Value(object v, Dictionary<object, object> map, int depth, bool stub)
    {
      // A null field stays null here, while Unity's serializer fills a null field of a
      // serializable class type with a new instance.
      if (v == null) return null;
      if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
      Type vt = v.GetType();
      if (vt.IsValueType || v is string) return v;
      // Values nested past seven levels are dropped here; Unity's serializer stops only at a depth
      // of ten.
      if (depth > 7) return Skip;
      if (v is Array a)
      {
        Type et = vt.GetElementType();
        Array copy = Array.CreateInstance(et, a.Length);
        for (int i = 0; i < a.Length; i++)
        {
          object e = Value(a.GetValue(i), map, depth + 1, stub);
          if (e != Skip) copy.SetValue(e, i);
        }
        return copy;
      }
      if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
      {
        var copy = (IList)Activator.CreateInstance(vt);
        foreach (object e in (IList)v)
        {
          object x = Value(e, map, depth + 1, stub);
          copy.Add(x == Skip ? null : x);
        }
        return copy;
      }
      // Dictionaries in fields declared by these stub classes get a shallow copy; Unity does not
      // serialize dictionaries at all.
      if (stub && v is IDictionary d)
      {
        var copy = (IDictionary)Activator.CreateInstance(vt);
        foreach (DictionaryEntry e in d) copy[e.Key] = e.Value;
        return copy;
      }
      if (vt.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
      {
        object copy = Activator.CreateInstance(vt, true);
        CopyFields(v, copy, map, depth + 1);
        return copy;
      }
      return Skip;
    }
  }
}
