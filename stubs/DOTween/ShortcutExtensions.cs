// Stand-in for DOTween's shortcuts (DG.Tweening): the DO... tweens the scripts start on Unity objects.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
  public static class ShortcutExtensions
  {
    public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
    {
      return Fade(target, () => target.color, c => target.color = c, endValue, duration);
    }

    public static Tweener DOFade(this Image target, float endValue, float duration)
    {
      return Fade(target, () => target.color, c => target.color = c, endValue, duration);
    }

    public static Tweener DOFade(this Text target, float endValue, float duration)
    {
      return Fade(target, () => target.color, c => target.color = c, endValue, duration);
    }

    public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
    {
      return To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
    }

    public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
    {
      return To(target, () => target.position,
        v => target.position = snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v,
        endValue, duration);
    }

    public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
    {
      return new Tweener(target, duration, () =>
      {
        float start = target.localPosition.x;
        return t =>
        {
          Vector3 p = target.localPosition;
          p.x = start + (endValue - start) * t;
          target.localPosition = p;
        };
      });
    }

    public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
    {
      return new Tweener(target, duration, () =>
      {
        Vector2 start = target.anchoredPosition;
        return t => target.anchoredPosition = start + (endValue - start) * t;
      });
    }

    public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
    {
      return new Tweener(target, duration, () =>
      {
        float start = target.anchoredPosition.x;
        return t =>
        {
          Vector2 p = target.anchoredPosition;
          p.x = start + (endValue - start) * t;
          target.anchoredPosition = p;
        };
      });
    }

    /// <summary>
    /// Has no complete parameter, unlike DOTween's DOKill(bool complete = false), so callers here
    /// can only drop the target's tweens, never complete them first.
    /// </summary>
    public static int DOKill(this Component target)
    {
      return DOTween.Kill(target);
    }

    static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
    {
      return new Tweener(target, duration, () =>
      {
        float start = get().a;
        return t =>
        {
          Color c = get();
          c.a = start + (endValue - start) * t;
          set(c);
        };
      });
    }

    static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
    {
      return new Tweener(target, duration, () =>
      {
        Vector3 start = get();
        return t => set(start + (endValue - start) * t);
      });
    }
  }
}
