// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence, Ease and the runner that advances them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
  public delegate void TweenCallback();

  public enum Ease { Linear, OutQuad, InOutQuad, InBack, OutBack, InOutExpo }

  public abstract class Tween
  {
    internal TweenCallback onComplete;

    internal abstract bool TargetGone();

    // Consumes dt; when the tween ends, returns true and leaves in dt the time it did not use.
    internal abstract bool Advance(ref float dt);
  }

  public class Tweener : Tween
  {
    internal Ease ease = Ease.OutQuad;
    internal readonly UnityEngine.Object target;
    readonly float duration;
    readonly Func<Action<float>> begin;
    Action<float> apply;
    float elapsed;

    internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
    {
      this.target = target;
      this.duration = duration;
      this.begin = begin;
      DOTween.Add(this);
    }

    internal override bool TargetGone()
    {
      return target == null;
    }

    internal override bool Advance(ref float dt)
    {
      if (apply == null) apply = begin();
      elapsed += dt;
      if (elapsed < duration)
      {
        dt = 0;
        apply(Evaluate(ease, elapsed / duration));
        return false;
      }
      dt = elapsed - duration;
      apply(1f);
      return true;
    }

    static float Evaluate(Ease ease, float t)
    {
      const float s = 1.70158f;
      switch (ease)
      {
        case Ease.Linear: return t;
        case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
        case Ease.InBack: return t * t * ((s + 1f) * t - s);
        case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
        case Ease.InOutExpo: return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, 10f - 20f * t)) / 2f;
        default: return t * (2f - t);
      }
    }
  }

  public class Sequence : Tween
  {
    readonly List<Tween> tweens = new List<Tween>();
    int current;

    internal Sequence()
    {
      DOTween.Add(this);
    }

    public Sequence Append(Tween tween)
    {
      DOTween.Remove(tween);
      tweens.Add(tween);
      return this;
    }

    internal override bool TargetGone()
    {
      for (int i = current; i < tweens.Count; i++)
      {
        if (tweens[i].TargetGone()) return true;
      }
      return false;
    }

    internal override bool Advance(ref float dt)
    {
      while (current < tweens.Count)
      {
        if (!tweens[current].Advance(ref dt)) return false;
        tweens[current++].onComplete?.Invoke();
      }
      return true;
    }
  }

  public static class DOTween
  {
    static readonly List<Tween> running = new List<Tween>();

    public static Sequence Sequence()
    {
      return new Sequence();
    }

    internal static void Add(Tween tween)
    {
      Engine.OnFrame -= Update;
      Engine.OnFrame += Update;
      running.Add(tween);
    }

    internal static void Remove(Tween tween)
    {
      running.Remove(tween);
    }

    // drops the target's running tweens without completing them
    internal static int Kill(UnityEngine.Object target)
    {
      return running.RemoveAll(t => t is Tweener tweener && tweener.target == target);
    }

    static void Update()
    {
      foreach (Tween tween in running.ToArray())
      {
        float dt = Time.deltaTime;
        if (tween.TargetGone())
        {
          running.Remove(tween);
        }
        else if (tween.Advance(ref dt))
        {
          running.Remove(tween);
          tween.onComplete?.Invoke();
        }
      }
    }
  }

  public static class TweenSettingsExtensions
  {
    /// <summary>
    /// Accepts only a Tweener, so a Sequence cannot be eased here, unlike DOTween, where SetEase
    /// takes any Tween.
    /// </summary>
    public static T SetEase<T>(this T tween, Ease ease) where T : Tweener
    {
      tween.ease = ease;
      return tween;
    }

    public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
    {
      tween.onComplete = action;
      return tween;
    }
  }
}
