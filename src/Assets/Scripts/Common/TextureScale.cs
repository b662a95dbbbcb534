/*
 * Resizes a texture in place with bilinear interpolation, sampling the old pixels into a new array
 * before resizing, filling and applying the texture.
 */
using UnityEngine;

public class TextureScale
{
  public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
  {
    Color[] src = tex.GetPixels();
    int width = tex.width;
    int height = tex.height;
    // This maps the target's end columns onto the source's: width 4 to 7 gives 0.5, so x=3 samples
    // 1.5. A target size of 1 samples only column 0.
    float ratioX = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
    float ratioY = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;
    Color[] dst = new Color[newWidth * newHeight];

    for (int y = 0; y < newHeight; y++)
    {
      float fy = y * ratioY;
      int y0 = (int)fy;
      // The clamp keeps the last row from reading past the source.
      int y1 = Mathf.Min(y0 + 1, height - 1);
      for (int x = 0; x < newWidth; x++)
      {
        float fx = x * ratioX;
        int x0 = (int)fx;
        int x1 = Mathf.Min(x0 + 1, width - 1);
        Color bottom = Color.Lerp(src[y0 * width + x0], src[y0 * width + x1], fx - x0);
        Color top = Color.Lerp(src[y1 * width + x0], src[y1 * width + x1], fx - x0);
        dst[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
      }
    }

    tex.Resize(newWidth, newHeight);
    tex.SetPixels(dst);
    tex.Apply();
  }
}
