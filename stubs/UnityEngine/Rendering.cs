// Stand-in for Unity's engine: SpriteRenderer, Animator, Texture2D (pixels in memory, PNG via BigGustave), Sprite.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
  public sealed class SpriteRenderer : Component
  {
    public bool enabled = true;
    public int sortingOrder;
    public Sprite sprite;
    public Color color = Color.white;
    public Vector2 size = Vector2.one;
  }

  public sealed class Animator : Behaviour
  {
    Dictionary<string, object> parameters = new Dictionary<string, object>();
    List<(string parameter, object value, string method)> events = new List<(string, object, string)>();

    public void AddEvent(string parameter, object value, string method) => events.Add((parameter, value, method));

    void Set(string name, object value)
    {
      parameters[name] = value;
      if (enabled) Send(name, value);
    }

    void Send(string name, object value)
    {
      foreach (var e in events)
        if (e.parameter == name && Equals(e.value, value)) Engine.nextFrameMessages.Add((gameObject, e.method, Time.frameCount));
    }

    internal override void EnabledChanged() => Send("enabled", enabled);

    public void SetBool(string name, bool value) => Set(name, value);
  }

  public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

  public sealed class Texture2D : Object
  {
    Color[] pixels;
    public int width { get; private set; }
    public int height { get; private set; }

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
    public Texture2D(int width, int height, TextureFormat format, bool mipChain)
    {
      this.width = width;
      this.height = height;
      pixels = new Color[width * height];
    }

    void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
    public Color[] GetPixels() => (Color[])pixels.Clone();
    public void SetPixels(Color[] colors)
    {
      if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: wrong number of pixels");
      Array.Copy(colors, pixels, colors.Length);
    }

    public bool Resize(int width, int height)
    {
      this.width = width;
      this.height = height;
      pixels = new Color[width * height];
      return true;
    }

    /// <summary>
    /// Does nothing in this stub, since pixels live only in managed memory, unlike Unity, where
    /// Apply uploads pixel changes to the GPU.
    /// </summary>
    public void Apply() { }

    /// <summary>
    /// Writes black into the destination area in this stub, unlike Unity, which copies real pixels
    /// from the active render target; pixels falling outside the texture are skipped.
    /// </summary>
    public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
    {
      for (int y = 0; y < (int)source.height; y++)
        for (int x = 0; x < (int)source.width; x++)
          SetPixel(destX + x, destY + y, Color.black);
    }

    static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255);

    public byte[] EncodeToPNG()
    {
      var builder = PngBuilder.Create(width, height, true);
      for (int y = 0; y < height; y++)
        for (int x = 0; x < width; x++)
        {
          Color c = pixels[(height - 1 - y) * width + x];
          builder.SetPixel(new Pixel(B(c.r), B(c.g), B(c.b), B(c.a), false), x, y);
        }
      using var ms = new MemoryStream();
      builder.Save(ms);
      return ms.ToArray();
    }

    public bool LoadImage(byte[] data)
    {
      try
      {
        using var ms = new MemoryStream(data);
        Png png = Png.Open(ms);
        Resize(png.Width, png.Height);
        for (int y = 0; y < height; y++)
          for (int x = 0; x < width; x++)
          {
            Pixel p = png.GetPixel(x, y);
            pixels[(height - 1 - y) * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
          }
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }
  }

  public sealed class Sprite : Object
  {
    public Texture2D texture { get; private set; }

    /// <summary>
    /// The rect and pivot are ignored in this stub, unlike Unity, which uses them to cut and anchor
    /// the sprite.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
      => new Sprite { texture = texture, name = texture?.name ?? "" };
  }
}
