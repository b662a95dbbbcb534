// Stand-in for Unity's engine: Transform (parent chain, rotation about z) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
  public class Transform : Component, IEnumerable
  {
    internal Vector3 m_LocalPosition;
    /// <summary>
    /// Only the z angle is kept, so x and y rotation are dropped, unlike Unity's full 3D rotation.
    /// </summary>
    internal float m_LocalAngle;
    internal Vector3 m_LocalScale = Vector3.one;
    [System.NonSerialized] internal Transform m_Parent;
    internal readonly List<Transform> children = new List<Transform>();

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
    public Quaternion localRotation { get => Quaternion.Euler(0, 0, m_LocalAngle); set => m_LocalAngle = value.zAngle; }
    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => m_LocalAngle = value.z; }

    float WorldAngle => m_LocalAngle + (m_Parent == null ? 0 : m_Parent.WorldAngle);
    public Quaternion rotation
    {
      get => Quaternion.Euler(0, 0, WorldAngle);
      set => m_LocalAngle = value.zAngle - (m_Parent == null ? 0 : m_Parent.WorldAngle);
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

    public Vector3 position
    {
      get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
      set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
    }

    public Vector3 lossyScale
    {
      get => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);
    }


    public Vector3 TransformPoint(Vector3 p)
    {
      Vector3 w = localRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
      return m_Parent == null ? w : m_Parent.TransformPoint(w);
    }

    public Vector3 InverseTransformPoint(Vector3 w)
    {
      if (m_Parent != null) w = m_Parent.InverseTransformPoint(w);
      Vector3 p = Quaternion.Euler(0, 0, -m_LocalAngle) * (w - m_LocalPosition);
      return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
    }
    static float Div(float a, float b) => b == 0 ? 0 : a / b;

    public Transform parent { get => m_Parent; set => SetParent(value, true); }
    public Transform root => m_Parent == null ? this : m_Parent.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
      if (p == m_Parent) return;
      bool wasActive = gameObject.activeInHierarchy;
      Vector3 pos = position, scale = lossyScale;
      float angle = WorldAngle;
      m_Parent?.children.Remove(this);
      m_Parent = p;
      p?.children.Add(this);
      if (worldPositionStays)
      {
        position = pos;
        m_LocalAngle = angle - (p == null ? 0 : p.WorldAngle);
        Vector3 ps = p == null ? Vector3.one : p.lossyScale;
        m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
      }
      if (gameObject.IsAsset) return;
      if (!wasActive && gameObject.activeInHierarchy) Engine.Activate(gameObject);
      else if (wasActive && !gameObject.activeInHierarchy) Engine.Deactivate(gameObject);
    }

    public Transform Find(string n)
    {
      Transform t = this;
      foreach (string part in n.Split('/'))
      {
        t = t.children.Find(c => c.name == part);
        if (t == null) return null;
      }
      return t;
    }

    /// <summary>
    /// Only the sign of axis.z is used and the axis x and y are ignored in this stub, unlike Unity,
    /// which rotates about any axis.
    /// </summary>
    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
      if (axis.z < 0) angle = -angle;
      Vector3 pos = position;
      position = point + Quaternion.Euler(0, 0, angle) * (pos - point);
      m_LocalAngle += angle;
    }

    internal void ReplaceWith(Transform t)
    {
      t.gameObject = gameObject;
      t.m_LocalPosition = m_LocalPosition;
      t.m_LocalAngle = m_LocalAngle;
      t.m_LocalScale = m_LocalScale;
      t.m_Parent = m_Parent;
      if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = t;
      t.children.AddRange(children);
      foreach (Transform c in children) c.m_Parent = t;
      gameObject.components[0] = t;
      gameObject.transform = t;
      destroyed = true;
    }
  }

  public sealed class RectTransform : Transform
  {
    public Vector2 sizeDelta;
    public Vector2 pivot = new Vector2(0.5f, 0.5f);

    /// <summary>
    /// Equals localPosition in this stub because anchors are not modelled, unlike Unity, which
    /// measures it from the anchor reference point; offsetMin below likewise ignores anchors.
    /// </summary>
    public Vector2 anchoredPosition
    {
      get => localPosition;
      set => localPosition = new Vector3(value.x, value.y, localPosition.z);
    }
    public Vector2 offsetMin => anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
    public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

    public void GetWorldCorners(Vector3[] corners)
    {
      Rect r = rect;
      corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
      corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
      corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
      corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
    }
  }
}
