/*
 * Registers the prefabs for the basic level shapes and the first two level assets with Engine,
 * then lets PackLevels add the rest. Each prefab is a root tagged LevelShape that carries a
 * SerializableObject. Its child body has a sprite, a box collider, a static rigidbody and a
 * fixed-size, untouchable PlayObject. A level is a GameLevel listing StaticShapes, and each
 * StaticShape names its prefab.
 */
using UnityEngine;

namespace Host
{
  // Level resources: two levels of pack 1 and the level shapes they name (Prefabs/NAME: a shape names
  // its prefab by the object's name, as GameLevel.Build captures it); PackLevels adds the others.
  // Level 1: press play and the green square falls into the yellow zone; level 2: bridge the gap.
  public static class Levels
  {
    public static void Register()
    {
      // The prefabs are registered before any level that names them.
      foreach (GameObject prefab in new[] { Ground(), Green(), Yellow(), Help() })
        Prefab(prefab);

      Engine.RegisterResource("Level1", Level(
        Shape("Ground", 0, -8, 24, 1), Shape("GreenSquare", 0, 2, 2, 2), Shape("YellowZone", 0, -6, 3, 3),
        Shape("HelpSquare", 0, -2, 2, 6)));
      Engine.RegisterResource("Level2", Level(
        Shape("Ground", -8, -8, 8, 1), Shape("Ground", 8, -8, 8, 1),
        Shape("GreenSquare", -8, -6.5f, 2, 2), Shape("YellowZone", 8, -6, 3, 3), Shape("HelpSquare", 0, -7.5f, 10, 1)));
      PackLevels.Register();
    }

    /// <summary>
    /// The key is "Prefabs/" plus the object's name, so a shape's prefab name must match the root's
    /// name exactly, as in "Prefabs/GreenSquare".
    /// </summary>
    internal static void Prefab(GameObject prefab) => Engine.RegisterResource("Prefabs/" + prefab.name, prefab);

    public static GameLevel Level(params StaticShape[] shapes)
    {
      GameLevel level = ScriptableObject.CreateInstance<GameLevel>();
      level.levelShapes = shapes;
      return level;
    }

    internal static StaticShape Shape(string prefab, float x, float y, float w = 1, float h = 1)
    {
      // Width and height go into the x and y scale, with z scale kept at 1; without them a shape
      // is 1 by 1.
      return new StaticShape { prefabPath = prefab, position = new Vector3(x, y, 0), rotation = Quaternion.identity, scale = new Vector3(w, h, 1) };
    }

    internal static GameObject Root(string name)
    {
      GameObject root = Engine.CreatePrefab(name);
      // Overlay finds tutorial pointers through this tag.
      root.tag = "LevelShape";
      return root;
    }

    static GameObject Body(GameObject root, string name, Color color, SerializableObject.SerializebleType type)
    {
      var body = new GameObject(name);
      body.transform.SetParent(root.transform, false);
      body.AddComponent<SpriteRenderer>().color = color;
      body.AddComponent<BoxCollider2D>();
      // Static bodies keep every placed shape fixed while the level plays.
      body.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
      PlayObject po = body.AddComponent<PlayObject>();
      po.fixedSize = true;
      po.size = Vector2.one;
      po.touchable = false;
      // The SerializableObject sits on the root and points at the body, and its type tells which
      // kind of figure the shape is saved as.
      SerializableObject so = root.AddComponent<SerializableObject>();
      so.type = type;
      so.body = body;
      return body;
    }

    static GameObject Ground()
    {
      GameObject root = Root("Ground");
      // Only the ground's body is tagged as a background object.
      Body(root, "ground", new Color(0.5f, 0.5f, 0.5f), SerializableObject.SerializebleType.sRectangle).tag = GameObjectTags.BackgroundObject;
      return root;
    }

    static GameObject Green()
    {
      GameObject root = Root("GreenSquare");
      Body(root, "greenSquare", new Color(0.3f, 0.8f, 0.3f), SerializableObject.SerializebleType.gRectangle).AddComponent<GreenFigure>();
      return root;
    }

    static GameObject Yellow()
    {
      GameObject root = Root("YellowZone");
      GameObject body = Body(root, "yellowZone", new Color(1f, 0.9f, 0.2f, 0.5f), SerializableObject.SerializebleType.yRectangle);
      // The zone does not collide; its trigger collider lets EndGameZone notice what enters it.
      body.GetComponent<PlayObject>().colliderEnable = false;
      body.GetComponent<Collider2D>().isTrigger = true;
      body.AddComponent<EndGameZone>();
      var effect = new GameObject("effect");
      effect.transform.SetParent(body.transform, false);
      // The effect starts inactive, and only YellowController holds it.
      effect.SetActive(false);
      YellowController yc = body.AddComponent<YellowController>();
      yc.effect = effect;
      yc.lockScan = false;
      return root;
    }

    static GameObject Help()
    {
      GameObject root = Root("HelpSquare");
      HelpSquare hs = root.AddComponent<HelpSquare>();
      hs.sr = root.AddComponent<SpriteRenderer>();
      // The square starts with its renderer off, so Overlay reports it only once the hint enables
      // it.
      hs.sr.enabled = false;
      return root;
    }
  }
}
