/*
 * Takes one scaled screenshot per request. TakePicture stores the height, target image and
 * callback and sets grab, and the next OnPostRender on this camera reads the screen, shrinks it,
 * shows it and runs the callback once.
 */
using UnityEngine;
using UnityEngine.UI;


//-----------------------------------------------------------------------------
//
public class ScreenshotController : Singleton<ScreenshotController>
{
  private bool grab = false;
  private Texture2D targetTexture;
  public int targetHeigth = 160;
  private Image targetImage;
  private System.Action fnAfterPicture;

  /// <summary>
  /// A second call before the next render replaces the first request.
  /// </summary>
  public static void TakePicture(int size = 160, Image image = null, System.Action cbfn = null)
  {
    ScreenshotController.instance.grab = true;
    ScreenshotController.instance.targetImage = image;
    ScreenshotController.instance.fnAfterPicture = cbfn;
    ScreenshotController.instance.targetHeigth = size;
  }

  public static Texture2D GetTexture()
  {
    return ScreenshotController.instance.targetTexture;
  }

  public static string GetString()
  {
    return TextureStore.TextureToStringPNG(ScreenshotController.instance.targetTexture);
  }
  void OnPostRender()
  {
    if (grab)
    {
      grab = false;
      targetTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
      targetTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
      targetTexture.Apply();
      // Keeps the screen aspect with integer math: a 1920×1080 screen at height 480 gives
      // 480·1920/1080 = 853 wide.
      TextureScale.Bilinear(targetTexture, targetHeigth * Screen.width / Screen.height, targetHeigth);
      if (targetImage != null)
      {
        targetImage.sprite = Sprite.Create(targetTexture, new Rect(0f, 0f, targetTexture.width, targetTexture.height), new Vector2(0f, 0f));
      }
      if (fnAfterPicture != null)
      {
        fnAfterPicture();
        fnAfterPicture = null;
      }
    }
  }
}
