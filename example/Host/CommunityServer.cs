using System.Runtime.CompilerServices;
using UnityEngine;
using SO = SerializableObject.SerializebleType;

namespace Host
{
  // Stand-in for the game's community server: when the community levels open on an empty store, it
  // stores its levels as the download would, CommunityLevel1..18 in PlayerPrefs, oldest first, by
  // three authors, the local player among them. Each level's data is what the level editor saves:
  // ground, green square, yellow zone and the author's solution parts, which the game shows as help figures.
  public static class CommunityServer
  {
    const int count = 18;
    static readonly string[] authorIDs = { "ann-17", "bob-42", Social.localUser.id };
    static readonly string[] authorNicks = { "Ann", "Bob", "Me" };

    public static void Download()
    {
      if (CommunityLevels.lastLevelNumber > 0) return;
      for (int n = 1; n <= count; n++)
      {
        int author = (n - 1) % authorIDs.Length;
        bool flip = n % 2 == 1;
        var level = new CustomLevelData
        {
          levelID = "cl-" + n, number = n, version = 1, datetime = "2026-11-" + n.ToString("00"),
          authorID = authorIDs[author], authorNick = authorNicks[author],
          levelName = (flip ? "Flip " : "Lift ") + n, levelDescription = flip ? "Flip the square into the zone" : "Lift the square up",
          levelData = flip ? Flip() : Lift(),
        };
        PlayerPrefs.SetString(CommunityLevels.levelTag + n, level.Serialize());
      }
    }

    // green square on a shelf at the left, the zone on the ground at the right: a paddle turned by a motor
    static string Flip()
    {
      return Rect(SO.sRectangle, 1, 0, -8, 24, 1) + Rect(SO.sRectangle, 2, -8, -3.5f, 4, 1) + Rect(SO.gRectangle, 3, -8, -1.9f, 2, 2)
        + Rect(SO.yRectangle, 4, 8, -6, 3, 3) + Rect(SO.rectangle, 5, -3, -3.5f, 4, 1) + Bolt(SO.motor, -3, -3.5f, 5, 0);
    }

    // green square on the ground, the zone on a shelf above: an arm on a bolt, lifted by a wheel on a motor
    static string Lift()
    {
      return Rect(SO.sRectangle, 1, 0, -8, 24, 1) + Rect(SO.sRectangle, 2, 6, 0, 8, 1) + Rect(SO.gRectangle, 3, -4, -6.4f, 2, 2)
        + Rect(SO.yRectangle, 4, 6, 2, 3, 3) + Rect(SO.rectangle, 5, -4, -4, 8, 1) + Circle(6, 2, -6)
        + Bolt(SO.motor, 2, -6, 6, 0) + Bolt(SO.bolt, -7, -4, 5, 0);
    }

    static string Entry(SO type, int handle, string data) => ":" + type + "," + handle + "," + data;

    static T Data<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    // the green square and the zone are kept as static figures, the ground and the parts as rectangles
    static string Rect(SO type, int handle, float x, float y, float w, float h)
    {
      bool isStatic = type == SO.gRectangle || type == SO.yRectangle;
      dynamic data = isStatic ? Data<StaticSerialization>() : (object)Data<RectSerialization>();
      data.positionX = x;
      data.positionY = y;
      data.scaleX = w;
      data.scaleY = h;
      return Entry(type, handle, data.Serialize());
    }

    static string Circle(int handle, float x, float y)
    {
      var data = Data<CircleSerialization>();
      data.positionX = x;
      data.positionY = y;
      data.scaleX = data.scaleY = 0.67f;
      return Entry(SO.circle, handle, data.Serialize());
    }

    static string Bolt(SO type, float x, float y, int from, int to)
    {
      var data = Data<BoltSerialization>();
      data.positionX = x;
      data.positionY = y;
      data.from = from;
      data.to = to;
      return Entry(type, -1, data.Serialize());
    }
  }
}
