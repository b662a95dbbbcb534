/*
 * Captures the whole screen after the camera renders whenever grab is set, so it must sit on a
 * rendering camera. toSendDialog routes the capture to sendDialogTexture and its image; otherwise
 * it goes to tex and the win dialog image. tex can then be saved to or loaded from PlayerPrefs
 * through TextureStore.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Screenshoot : Singleton<Screenshoot>
{
  public bool grab = false;
  public bool toSendDialog = false;
  public Image winDialogImage;
  public Image sendDialogImage;
  public Image doneIco;
  public Transform endPosition;
  public Texture2D sendDialogTexture;

  public Texture2D tex { get; private set; }


  void OnPostRender()
  {
    int width = Screen.width;
    int height = Screen.height;
    if (grab)
    {
      // Cleared before reading so each request yields one capture.
      grab = false;
      if (toSendDialog)
      {
        sendDialogTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        sendDialogTexture.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        sendDialogTexture.Apply();
        if (sendDialogImage)
        {
          sendDialogImage.sprite = Sprite.Create(sendDialogTexture, new Rect(0f, 0f, sendDialogTexture.width, sendDialogTexture.height), new Vector2(0f, 0f));
        }
      }
      else
      {
        tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        tex.Apply();
        if (winDialogImage)
        {
          winDialogImage.sprite = Sprite.Create(tex, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
        }

      }
      // toSendDialog resets after every capture, so each send-dialog capture must set it again.
      Screenshoot.instance.toSendDialog = false;
    }
  }

  public void ShowScreenshoot()
  {
    winDialogImage.DOFade(1, 0.5f);

  }

  public void SaveScreenhot(string name)
  {
    TextureStore.WriteTextureToPlayerPrefs(name, tex);
  }

  /// <summary>
  /// Returns false when the key is absent or decoding yields no texture; on success the image gets
  /// a sprite with a bottom-left pivot.
  /// </summary>
  public bool LoadScreenshot(Image image, string name)
  {

    if (!PlayerPrefs.HasKey(name))
      return false;

    Texture2D tex = TextureStore.ReadTextureFromPlayerPrefs(name);

    if (tex != null)
    {
      image.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0f, 0f));
      return true;
    }
    return false;
  }
}
