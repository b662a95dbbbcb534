// Stand-in for Unity's engine: SpriteRenderer, Animator, Texture2D (pixels in memory, PNG via BigGustave), Sprite.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine
{
  public class Renderer : Component
  {
    [SerializeField] bool m_Enabled = true;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public int sortingOrder;
  }

  public sealed class SpriteRenderer : Renderer
  {
    public Sprite sprite;
    public Color color = Color.white;
    public Vector2 size = Vector2.one;
    public bool flipX, flipY;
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

    T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default;

    public void SetBool(string name, bool value) => Set(name, value);
    public bool GetBool(string name) => Get<bool>(name);
    public void SetInteger(string name, int value) => Set(name, value);
    public int GetInteger(string name) => Get<int>(name);
    public void SetFloat(string name, float value) => Set(name, value);
    public float GetFloat(string name) => Get<float>(name);
    public void SetTrigger(string name) => Set(name, true);
    public void ResetTrigger(string name) => parameters.Remove(name);
  }

  public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

  public class Texture : Object
  {
    public virtual int width { get; protected set; }
    public virtual int height { get; protected set; }
  }

  public sealed class Texture2D : Texture
  {
    Color[] pixels;

    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
    public Texture2D(int width, int height, TextureFormat format, bool mipChain)
    {
      this.width = width;
      this.height = height;
      pixels = new Color[width * height];
    }

    public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
    public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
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

    public void Apply() { }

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
    public Rect rect { get; private set; }
    public Vector2 pivot { get; private set; }
    public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0));

    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
      => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture?.name ?? "" };
  }

  public struct Bounds
  {
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    public Vector3 extents => size / 2;
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
  }
}
