// Stand-in for Unity's engine: 2D colliders with geometric queries; bodies and joints hold values (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public enum RigidbodyType2D { Dynamic, Kinematic, Static }

  public sealed class Rigidbody2D : Component
  {
    public RigidbodyType2D bodyType;
    public float mass = 1f;
  }

  public struct JointMotor2D
  {
    public float motorSpeed;
    public float maxMotorTorque;
  }

  public class Joint2D : Behaviour
  {
    public Rigidbody2D connectedBody;
    public Vector2 anchor;
  }

  public sealed class HingeJoint2D : Joint2D
  {
    public bool useMotor;
    public JointMotor2D motor;
  }

  public sealed class WheelJoint2D : Joint2D
  {
    public bool useMotor;
    public JointMotor2D motor;
  }

  public sealed class BuoyancyEffector2D : Behaviour
  {
    public float surfaceLevel;
  }

  /// <summary>
  /// Holds only the collider; Unity's hit also reports point, normal, distance and fraction.
  /// </summary>
  public struct RaycastHit2D
  {
    public Collider2D collider { get; internal set; }
    public static implicit operator bool(RaycastHit2D h) => h.collider != null;
  }

  public abstract class Collider2D : Behaviour
  {
    public Vector2 offset;
    public bool isTrigger;
    public bool usedByEffector;

    internal abstract Shape WorldShape();

    /// <summary>
    /// Returns every enabled collider whose shape overlaps this one at the moment of the call, on
    /// any layer, not the contacts Unity keeps from the last physics step.
    /// </summary>
    public int GetContacts(Collider2D[] results)
    {
      int n = 0;
      foreach (Collider2D c in Physics2D.Overlapping(WorldShape(), Physics2D.AllLayers))
        if (c != this && n < results.Length) results[n++] = c;
      return n;
    }
  }

  public sealed class BoxCollider2D : Collider2D
  {
    public Vector2 size = Vector2.one;
    internal override Shape WorldShape()
    {
      Vector2 h = size / 2;
      return Shape.Polygon(new[] { offset + new Vector2(-h.x, -h.y), offset + new Vector2(-h.x, h.y),
        offset + new Vector2(h.x, h.y), offset + new Vector2(h.x, -h.y) }.Select(p => (Vector2)transform.TransformPoint(p)));
    }
  }

  public sealed class CircleCollider2D : Collider2D
  {
    public float radius = 0.5f;
    internal override Shape WorldShape()
    {
      Vector3 s = transform.lossyScale;
      return Shape.Circle(transform.TransformPoint(offset), radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
    }
  }

  public sealed class PolygonCollider2D : Collider2D
  {
    public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0, 0.5f), new Vector2(0.5f, -0.5f) };
    internal override Shape WorldShape() => Shape.Polygon(points.Select(p => (Vector2)transform.TransformPoint(p + offset)));
  }

  sealed class Shape
  {
    internal Vector2[] poly;
    internal Vector2 center;
    internal float radius;

    internal static Shape Polygon(IEnumerable<Vector2> pts) => new Shape { poly = pts.ToArray() };
    internal static Shape Circle(Vector2 c, float r) => new Shape { center = c, radius = r };

    IEnumerable<(Vector2, Vector2)> Edges() => poly.Select((p, i) => (p, poly[(i + 1) % poly.Length]));

    internal bool Contains(Vector2 p)
    {
      if (poly == null) return (p - center).sqrMagnitude <= radius * radius;
      bool inside = false;
      foreach (var (a, b) in Edges())
        if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
      return inside || Edges().Any(e => SegmentDistance(p, e.Item1, e.Item2) < 1e-5f);
    }

    internal bool Overlaps(Shape o)
    {
      if (poly == null && o.poly == null) return (center - o.center).magnitude < radius + o.radius;
      if (poly == null) return o.Overlaps(this);
      if (o.poly == null)
        return Contains(o.center) || Edges().Any(e => SegmentDistance(o.center, e.Item1, e.Item2) < o.radius);
      return poly.Any(o.Contains) || o.poly.Any(Contains)
        || Edges().Any(e => o.Edges().Any(f => SegmentsCross(e.Item1, e.Item2, f.Item1, f.Item2)));
    }

    static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

    static bool SegmentsCross(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
      float d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a), d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
      return ((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0));
    }

    internal static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
    {
      Vector2 ab = b - a;
      float t = ab.sqrMagnitude < 1e-12f ? 0 : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
      return (p - (a + ab * t)).magnitude;
    }

    internal float RayHit(Vector2 origin, Vector2 dir, float max)
    {
      if (Contains(origin)) return 0;
      float best = float.PositiveInfinity;
      for (float d = 0; d <= max; d += 0.01f)
        if (Contains(origin + dir * d)) { best = d; break; }
      return best;
    }
  }

  public static class Physics2D
  {
    public const int AllLayers = ~0;
    public const int DefaultRaycastLayers = ~(1 << 2);

    internal static IEnumerable<Collider2D> Overlapping(Shape shape, int layerMask)
      => Colliders(layerMask).Where(c => c.WorldShape().Overlaps(shape)).OrderBy(c => c.transform.position.z);

    static IEnumerable<Collider2D> Colliders(int layerMask)
      => Engine.SceneObjects().Where(g => g.activeInHierarchy && ((1 << g.layer) & layerMask) != 0)
           .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled);

    public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
      => Cast(Shape.Circle(origin, 0), origin, direction, distance, layerMask);

    public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
      => Cast(Shape.Circle(origin, radius), origin, direction, distance, layerMask);

    static RaycastHit2D[] Cast(Shape start, Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
      var hits = new List<(Collider2D c, float d)>();
      Vector2 dir = direction.normalized;
      // Casts stop at 1000 units and test the path in steps of 0.01, in RayHit too, so a collider
      // thinner than a step can be missed, unlike Unity's exact and unbounded casts.
      float max = dir == Vector2.zero ? 0 : Math.Min(distance, 1000f);
      foreach (Collider2D c in Colliders(layerMask))
      {
        Shape s = c.WorldShape();
        float d = float.PositiveInfinity;
        if (start.radius > 0 || max == 0)
        {
          for (float t = 0; t <= max; t += 0.01f)
            if (s.Overlaps(Shape.Circle(origin + dir * t, Math.Max(start.radius, 1e-6f)))) { d = t; break; }
        }
        else d = s.RayHit(origin, dir, max);
        if (!float.IsPositiveInfinity(d)) hits.Add((c, d));
      }
      return hits.OrderBy(h => h.d).ThenBy(h => h.c.transform.position.z).Select(h => new RaycastHit2D { collider = h.c }).ToArray();
    }

    public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
    {
      Vector2 h = size / 2;
      Quaternion q = Quaternion.Euler(0, 0, angle);
      var pts = new[] { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) }
        .Select(p => point + (Vector2)(q * p));
      return Overlapping(Shape.Polygon(pts), layerMask).ToArray();
    }

    public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
      => Overlapping(Shape.Circle(point, radius), layerMask).ToArray();
  }
}
