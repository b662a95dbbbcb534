/*
 * Tweens this object's Image alpha with DOTween, to fadeAlpha when showing and to 0 when hiding.
 * isFade stays true until the tween completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeScene : Singleton<FadeScene>
{
  public float fadeAlpha = 0.6f;
  public float duration = 0.3f;
  public bool isFade;

  private Image fader;

  void Awake()
  {
    fader = GetComponent<Image>();
  }

  public void Fade(bool isShow)
  {
    isFade = true;
    fader.DOFade(isShow ? fadeAlpha : 0f, duration).OnComplete
    (
      delegate()
      {
        isFade = false;
      }
    );
  }
}
