/*
 * Stores textures in PlayerPrefs as Base64-encoded PNG strings and reads them back.
 */
using System;
using UnityEngine;

public class TextureStore
{
  public static string TextureToStringPNG(Texture2D tex)
  {
    return Convert.ToBase64String(tex.EncodeToPNG());
  }

  public static void WriteTextureToPlayerPrefsPNG(string name, Texture2D tex)
  {
    PlayerPrefs.SetString(name, TextureToStringPNG(tex));
    PlayerPrefs.Save();
  }

  public static void WriteTextureToPlayerPrefs(string name, Texture2D tex)
  {
    WriteTextureToPlayerPrefsPNG(name, tex);
  }

  public static Texture2D ReadTextureFromPlayerPrefs(string name)
  {
    string data = PlayerPrefs.GetString(name, string.Empty);
    // A missing key or an empty stored string yields null, and so does data that LoadImage cannot
    // decode.
    if (data == string.Empty)
      return null;

    // The 2x2 size is replaced by the decoded image's own size.
    Texture2D tex = new Texture2D(2, 2);
    if (!tex.LoadImage(Convert.FromBase64String(data)))
      return null;
    return tex;
  }
}
