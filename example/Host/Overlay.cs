/*
 * Finds live components by type on each call and writes one console line per visible hint square,
 * hint figure, tutorial pointer and dialog picture, with positions and sizes rounded by N. Print
 * keeps no state, so every call shows the scene as it is at that moment. Seen is a separate test:
 * it tells whether a text that belongs to a community level icon lies horizontally within the main
 * camera's view.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
  // What `show` prints of the pictures on screen: the hint's help squares and figures, the tutorial
  // pointers, the win and slot dialogs' pictures; and which community level icons are on the page in view.
  public static class Overlay
  {
    /// <summary>
    /// Rounds to at most two decimals and drops trailing zeros, with the invariant culture so the
    /// separator is always a point: 0.666f prints "0.67" and 3f prints "3".
    /// </summary>
    static string N(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    /// <summary>
    /// The caller passes the size because each kind of picture measures its size differently.
    /// </summary>
    static string At(Transform t, Vector2 size) => " at " + N(t.position.x) + "," + N(t.position.y) + " size " + N(size.x) + "x" + N(size.y);

    /// <summary>
    /// A text that is not inside an icon counts as seen, and so does any text when there is no main
    /// camera.
    /// </summary>
    public static bool Seen(Text text)
    {
      CustomLevelIco ico = text.GetComponentInParent<CustomLevelIco>();
      Camera cam = Camera.main;
      // orthographicSize is half the view height, and multiplying by aspect gives half the width;
      // with size 5 and aspect 1.6, an icon is seen within 8 units of the camera's x, so a page at
      // x 20 is out of view.
      return ico == null || cam == null || Mathf.Abs(ico.transform.position.x - cam.transform.position.x) < cam.orthographicSize * cam.aspect;
    }

    public static void Print()
    {
      foreach (HelpSquare h in UnityEngine.Object.FindObjectsOfType<HelpSquare>())
      {
        // A help square is reported only once its renderer is enabled, and its world scale stands
        // for its size.
        if (h.sr.enabled)
          Console.WriteLine("hint square" + At(h.transform, h.transform.lossyScale));
      }
      foreach (HelpFigure h in UnityEngine.Object.FindObjectsOfType<HelpFigure>())
      {
        // The size is the sprite renderer's size times its world scale: a 2x1 sprite at scale 3
        // prints 6x3.
        Vector3 scale = h.sr.transform.lossyScale;
        if (h.sr.enabled)
          Console.WriteLine("hint figure " + h.name + At(h.transform, new Vector2(h.sr.size.x * scale.x, h.sr.size.y * scale.y)));
      }
      foreach (HelpLevel1 h in UnityEngine.Object.FindObjectsOfType<HelpLevel1>())
      {
        if (h.finger.activeInHierarchy)
          Console.WriteLine("tutorial pointer at " + N(h.finger.transform.position.x) + "," + N(h.finger.transform.position.y));
      }
      // HelpLevel2 pointers are printed whenever the component exists, unlike HelpLevel1, which
      // needs its finger to be active.
      foreach (HelpLevel2 h in UnityEngine.Object.FindObjectsOfType<HelpLevel2>())
        Console.WriteLine("tutorial pointer at " + N(h.transform.position.x) + "," + N(h.transform.position.y));
      // Tutorial shapes are found as Animators tagged LevelShape whose sprite is not fully
      // transparent; " moving" is added while the Animator is enabled.
      foreach (Animator a in UnityEngine.Object.FindObjectsOfType<Animator>())
        if (a.CompareTag("LevelShape") && a.GetComponent<SpriteRenderer>().color.a > 0)
          Console.WriteLine("tutorial pointer " + a.name + " at " + N(a.transform.position.x) + "," + N(a.transform.position.y) + (a.enabled ? " moving" : ""));
      foreach (RWSlotDialog rw in UnityEngine.Object.FindObjectsOfType<RWSlotDialog>())
        if (rw.solutionImage.gameObject.activeInHierarchy)
          Console.WriteLine("picture " + rw.solutionImage.name);
      foreach (WinDialog w in UnityEngine.Object.FindObjectsOfType<WinDialog>())
      {
        Sprite picture = w.screenshotImage.sprite;
        // A win picture needs both a sprite and an active image, and the texture's pixel size is
        // printed.
        if (picture != null && w.screenshotImage.gameObject.activeInHierarchy)
          Console.WriteLine("picture " + w.screenshotImage.name + " " + picture.texture.width + "x" + picture.texture.height);
      }
    }
  }
}
