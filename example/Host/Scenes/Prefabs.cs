/*
 * Builds the figure, pin and help prefabs that an ObjectBuilder points at, and also provides the
 * UI, background and record button helpers that scenes use. AddObjectBuilder fills each prefab
 * field through Get, which caches prefabs by name in a static dictionary and rebuilds any entry
 * whose object was destroyed. Rectangle, circle and polygon figures share one layout: a root
 * carrying a SerializableObject and a controller, a child body with a Rigidbody2D, PlayObject and
 * Highlight, and hidden handle children for the corners, outline and rotate icon. Static figures,
 * pins and help figures each follow a smaller layout of their own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SO = SerializableObject.SerializebleType;

namespace Host
{
  // The figure prefabs ObjectBuilder holds: assets built once, wired as the editor wires them.
  public static class Prefabs
  {
    /// <summary>
    /// Prefabs cached by name across scene builds; an entry whose object compares equal to null
    /// after being destroyed is rebuilt by Get.
    /// </summary>
    static readonly Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
    /// <summary>
    /// Rectangle body size 4 x 1; the help rectangle view reuses it, so the help view matches the
    /// real part.
    /// </summary>
    static readonly Vector2 rectSize = new Vector2(4, 1);
    /// <summary>
    /// Local scale of circle bodies; the circle sprite size is also derived from it as circleScale
    /// / 0.335, which gives 2.
    /// </summary>
    const float circleScale = 0.67f;
    /// <summary>
    /// Polygon points span -2..2 on each axis, so at this scale the figure covers 2 x 2 (4 * 0.5).
    /// </summary>
    const float polygonScale = 0.5f;
    /// <summary>
    /// cornerShift is the gap between a figure's edge and its corner handles; rotateShift is the
    /// distance from the right handles to the rotate icon.
    /// </summary>
    const float cornerShift = 0.5f, rotateShift = 1.5f;
    // the figures' own layer in the prefabs: parts built in a level, where ObjectBuilder sets no layer,
    // excuse each other's overlap as they do on the sandbox layer, and not the level's shapes
    const int figureLayer = 10;

    /// <summary>
    /// Tints for each figure kind; the yellow, red and water zones have alpha 0.5, so they are
    /// drawn half transparent.
    /// </summary>
    static readonly Color wood = new Color(0.8f, 0.6f, 0.3f), stone = new Color(0.5f, 0.5f, 0.5f),
      blue = new Color(0.3f, 0.5f, 0.9f), orange = new Color(1f, 0.6f, 0.1f), green = new Color(0.3f, 0.8f, 0.3f),
      yellow = new Color(1f, 0.9f, 0.2f, 0.5f), red = new Color(1f, 0.2f, 0.2f, 0.5f), water = new Color(0.2f, 0.5f, 1f, 0.5f);

    /// <summary>
    /// Parents the object first, with worldPositionStays false, so the position and size set
    /// afterwards are measured in the parent's space.
    /// </summary>
    public static GameObject UI(string name, Transform parent, float x, float y, float w, float h, params System.Type[] types)
    {
      var go = new GameObject(name, typeof(RectTransform));
      go.transform.SetParent(parent, false);
      go.transform.localPosition = new Vector3(x, y, 0);
      ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
      foreach (System.Type t in types)
        go.AddComponent(t);
      return go;
    }

    /// <summary>
    /// Creates the ObjectBuilder host with its managers and prefabs, plus a static 400 x 400
    /// background placed at z = 10 whose sprite and collider have the same size.
    /// </summary>
    public static void AddWorld()
    {
      GameObject builder = new GameObject("ObjectBuilder", typeof(ZOrder), typeof(MotorsManager), typeof(GearController), typeof(ChainController));
      AddObjectBuilder(builder);

      var background = new GameObject("Background");
      background.layer = Layers.nonColliderLayer;
      background.transform.position = new Vector3(0, 0, 10);
      background.AddComponent<SpriteRenderer>().size = new Vector2(400, 400);
      background.AddComponent<BoxCollider2D>().size = new Vector2(400, 400);
      background.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
      background.AddComponent<HingeManager>();
      background.AddComponent<Highlight>();
      background.AddComponent<BackgroundPanel>();
    }

    /// <summary>
    /// The object is deactivated while RecordButton is added, so the component's Awake and OnEnable
    /// run only after its image and click listener are set.
    /// </summary>
    public static void AddRecordButton(GameObject rec)
    {
      rec.SetActive(false);
      RecordButton record = rec.AddComponent<RecordButton>();
      record.image = rec.GetComponent<UnityEngine.UI.Image>();
      rec.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(record.OnClick);
      rec.SetActive(true);
      new GameObject("EveryPlayController").AddComponent<EveryPlayController>().recButton = record;
    }

    /// <summary>
    /// Returns the cached prefab for name, or calls make to build one on first use or after the
    /// cached one was destroyed. The result is renamed to the key: Rect's "Rectangle" root becomes
    /// "DynamicRectangle" or "RedZone", for example.
    /// </summary>
    static GameObject Get(string name, Func<GameObject> make)
    {
      if (!made.TryGetValue(name, out GameObject go) || go == null)
      {
        made[name] = go = make();
        go.name = name;
      }
      return go;
    }

    /// <summary>
    /// Makes a named child with a SpriteRenderer of the given size and color at a local position;
    /// handles and overlays pass active false, so they start hidden.
    /// </summary>
    static GameObject Child(GameObject parent, string name, Vector2 local, Vector2 size, Color color, bool active = true)
    {
      var go = new GameObject(name);
      go.transform.SetParent(parent.transform, false);
      go.transform.localPosition = local;
      SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
      sr.size = size;
      sr.color = color;
      go.SetActive(active);
      return go;
    }

    /// <summary>
    /// A hidden 0.6 x 0.6 white handle on the non-collider layer, with a collider of radius 0.4 and
    /// the behavior T, such as a corner or the rotate icon.
    /// </summary>
    static GameObject Handle<T>(GameObject parent, string name, Vector2 local) where T : Component
    {
      GameObject go = Child(parent, name, local, new Vector2(0.6f, 0.6f), Color.white, false);
      go.layer = Layers.nonColliderLayer;
      go.AddComponent<CircleCollider2D>().radius = 0.4f;
      go.AddComponent<T>();
      return go;
    }

    /// <summary>
    /// A hidden outline segment measuring length x 0.1; vertical segments are turned 90 degrees so
    /// their length runs along y.
    /// </summary>
    static GameObject Line(GameObject parent, string name, Vector2 local, float length, bool vertical)
    {
      GameObject go = Child(parent, name, local, new Vector2(length, 0.1f), Color.white, false);
      if (vertical) go.transform.localEulerAngles = new Vector3(0, 0, 90);
      return go;
    }

    /// <summary>
    /// The physical child of a figure: it sits on figureLayer with a Static rigidbody, and
    /// PlayObject records whether it is a rectangle and which body type it takes in play. Highlight
    /// starts with the body color as its unselected color. Static figures pass hinges false and so
    /// get no HingeManager.
    /// </summary>
    static GameObject Body(GameObject root, string name, Vector2 size, Color color, bool isRect, RigidbodyType2D inPlay, bool hinges = true)
    {
      GameObject body = Child(root, name, Vector2.zero, size, color);
      body.layer = figureLayer;
      body.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
      PlayObject po = body.AddComponent<PlayObject>();
      po.isRect = isRect;
      po.typeInPlay = inPlay;
      if (hinges) body.AddComponent<HingeManager>();
      body.AddComponent<Highlight>().unselectedColor = color;
      return body;
    }

    /// <summary>
    /// Marks the root with its serialization type; body is null for pins and for the complex, which
    /// have no physical child.
    /// </summary>
    static void Serializable(GameObject root, SO type, GameObject body)
    {
      SerializableObject so = root.AddComponent<SerializableObject>();
      so.type = type;
      so.body = body;
    }

    /// <summary>
    /// Roots are tagged MaterialsObjects for figures, InstrumentObjects for pins, and Untagged for
    /// help figures and the complex.
    /// </summary>
    static GameObject Root(string name, string tag)
    {
      GameObject root = Engine.CreatePrefab(name);
      root.tag = tag;
      return root;
    }

    // corners, lines and the rotate icon around a w x h figure
    static RectCorners Corners(GameObject root, Vector2 half)
    {
      // half already includes cornerShift, so for the 4 x 1 rectangle half = (2.5, 1) and the
      // handles sit at (±2.5, ±1).
      return new RectCorners
      {
        lup = Handle<RectCorner>(root, "lup", new Vector2(-half.x, half.y)),
        ldown = Handle<RectCorner>(root, "ldown", -half),
        rup = Handle<RectCorner>(root, "rup", half),
        rdown = Handle<RectCorner>(root, "rdown", new Vector2(half.x, -half.y)),
      };
    }

    /// <summary>
    /// Horizontal segments take the figure width and sit at ±half.y; vertical ones take its height
    /// and sit at ±half.x. For the rectangle that means length 4 at y = ±1 and length 1 at x =
    /// ±2.5.
    /// </summary>
    static RectLines Lines(GameObject root, Vector2 size, Vector2 half)
    {
      return new RectLines
      {
        up = Line(root, "up", new Vector2(0, half.y), size.x, false),
        down = Line(root, "down", new Vector2(0, -half.y), size.x, false),
        left = Line(root, "left", new Vector2(-half.x, 0), size.y, true),
        right = Line(root, "right", new Vector2(half.x, 0), size.y, true),
      };
    }

    /// <summary>
    /// The icon sits rotateShift beyond the right handles, joined to them by a line centred
    /// halfway; for the rectangle the icon is at x = 4 and the line spans 2.5..4.
    /// </summary>
    static RectRotate Rotate(GameObject root, Vector2 half)
    {
      return new RectRotate
      {
        ico = Handle<RotateIcon>(root, "rotate", new Vector2(half.x + rotateShift, 0)),
        line = Line(root, "rotateLine", new Vector2(half.x + rotateShift / 2, 0), rotateShift, false),
      };
    }

    /// <summary>
    /// Adds extra after the collider, so extra can change that collider, as the water zone does,
    /// before RectController is wired to the body, hinge manager, highlight and handles.
    /// </summary>
    static GameObject Rect(SO type, Color color, RigidbodyType2D inPlay, Action<GameObject> extra = null)
    {
      GameObject root = Root("Rectangle", GameObjectTags.MaterialsObjects);
      GameObject body = Body(root, "rect", rectSize, color, true, inPlay);
      body.AddComponent<BoxCollider2D>().size = rectSize;
      extra?.Invoke(body);
      Vector2 half = rectSize / 2 + new Vector2(cornerShift, cornerShift);
      RectController rc = root.AddComponent<RectController>();
      rc.sm = root.GetComponent<FigureSM>();
      rc.rect = body;
      rc.hm = body.GetComponent<HingeManager>();
      rc.highlight = body.GetComponent<Highlight>();
      rc.corners = Corners(root, half);
      rc.lines = Lines(root, rectSize, half);
      rc.rotate = Rotate(root, half);
      Serializable(root, type, body);
      return root;
    }

    /// <summary>
    /// The collider radius 0.5 / 0.335 becomes 1 world unit once the 0.67 body scale is applied;
    /// the handles use the unscaled size 2, so half = (1.5, 1.5).
    /// </summary>
    static GameObject Circle(SO type, Color color, RigidbodyType2D inPlay, Action<GameObject> extra = null)
    {
      GameObject root = Root("Circle", GameObjectTags.MaterialsObjects);
      Vector2 size = Vector2.one * (circleScale / 0.335f);
      GameObject body = Body(root, "circle", size, color, false, inPlay);
      body.transform.localScale = new Vector3(circleScale, circleScale, 1);
      body.AddComponent<CircleCollider2D>().radius = 0.5f / 0.335f;
      extra?.Invoke(body);
      Vector2 half = size / 2 + new Vector2(cornerShift, cornerShift);
      CircleController cc = root.AddComponent<CircleController>();
      cc.sm = root.GetComponent<FigureSM>();
      cc.circle = body;
      cc.hm = body.GetComponent<HingeManager>();
      cc.highlight = body.GetComponent<Highlight>();
      cc.corners = new CircleCorners
      {
        lup = Handle<CircleCorner>(root, "lup", new Vector2(-half.x, half.y)),
        ldown = Handle<CircleCorner>(root, "ldown", -half),
        rup = Handle<CircleCorner>(root, "rup", half),
        rdown = Handle<CircleCorner>(root, "rdown", new Vector2(half.x, -half.y)),
      };
      // Circles reuse the rectangle outline, copied into CircleLines field by field; circles get
      // no rotate handle.
      RectLines lines = Lines(root, size, half);
      cc.lines = new CircleLines { up = lines.up, down = lines.down, left = lines.left, right = lines.right };
      Serializable(root, type, body);
      return root;
    }

    /// <summary>
    /// The body is scaled by polygonScale, so the handles are laid out for a 2 x 2 figure with half
    /// = (1.5, 1.5), whatever the point list.
    /// </summary>
    static GameObject Polygon(SO type, Color color, RigidbodyType2D inPlay, params Vector2[] points)
    {
      GameObject root = Root("Polygon", GameObjectTags.MaterialsObjects);
      GameObject body = Body(root, "polygon", new Vector2(4, 4), color, true, inPlay);
      body.transform.localScale = new Vector3(polygonScale, polygonScale, 1);
      body.AddComponent<PolygonCollider2D>().points = points;
      Vector2 size = Vector2.one * polygonScale * 4;
      Vector2 half = size / 2 + new Vector2(cornerShift, cornerShift);
      PolygonController pc = root.AddComponent<PolygonController>();
      pc.sm = root.AddComponent<FigureSM>();
      pc.polygon = body;
      pc.hm = body.GetComponent<HingeManager>();
      pc.highlight = body.GetComponent<Highlight>();
      pc.corners = Corners(root, half);
      pc.lines = Lines(root, size, half);
      pc.rotate = Rotate(root, half);
      Serializable(root, type, body);
      return root;
    }

    /// <summary>
    /// A fixed-size 2 x 2 figure with a circle or box collider and no hinges or handles; extra is
    /// required here and adds the figure's own behavior.
    /// </summary>
    static GameObject Static(SO type, Color color, bool circle, RigidbodyType2D inPlay, Action<GameObject> extra)
    {
      GameObject root = Root("Static", GameObjectTags.MaterialsObjects);
      Vector2 size = new Vector2(2, 2);
      GameObject body = Body(root, "sFigure", size, color, false, inPlay, false);
      PlayObject po = body.GetComponent<PlayObject>();
      po.fixedSize = true;
      po.size = size;
      if (circle) body.AddComponent<CircleCollider2D>().radius = size.x / 2;
      else body.AddComponent<BoxCollider2D>().size = size;
      extra(body);
      StaticController sc = root.AddComponent<StaticController>();
      sc.sm = root.GetComponent<FigureSM>();
      sc.sFigure = body;
      Serializable(root, type, body);
      return root;
    }

    /// <summary>
    /// Bolt, motor and pen share one layout: an icon with a collider of radius 0.5 on the
    /// non-collider layer, hidden select and active rings, and an id dot. A pen gets PenController
    /// and a black icon; bolts and motors get BoltController with five id colors, and isMotor tells
    /// the two apart. Highlight keeps the message for a pin that is placed badly.
    /// </summary>
    static GameObject Pin(string name, SO type, bool isMotor, bool pen)
    {
      GameObject root = Root(name, GameObjectTags.InstrumentObjects);
      GameObject ico = Child(root, "icon", Vector2.zero, new Vector2(0.6f, 0.6f), pen ? Color.black : stone);
      ico.layer = Layers.nonColliderLayer;
      ico.AddComponent<CircleCollider2D>().radius = 0.5f;
      GameObject select = Child(root, "select", Vector2.zero, new Vector2(1.2f, 1.2f), Color.white, false);
      GameObject active = Child(root, "active", Vector2.zero, new Vector2(0.8f, 0.8f), Color.white, false);
      SpriteRenderer id = Child(root, "id", Vector2.zero, new Vector2(0.3f, 0.3f), Color.white).GetComponent<SpriteRenderer>();
      Highlight hl = root.AddComponent<Highlight>();
      hl.view = ico.GetComponent<SpriteRenderer>();
      hl.unselectedColor = hl.view.color;
      if (pen)
      {
        hl.errorMessage = "A pen must be put on a figure!";
        PenController pc = root.AddComponent<PenController>();
        pc.icon = ico;
        pc.select = select;
        pc.active = active;
        pc.colodID = id;
      }
      else
      {
        hl.errorMessage = isMotor ? "A motor must join two figures!" : "A bolt must join two figures!";
        BoltController bc = root.AddComponent<BoltController>();
        bc.boltIco = ico;
        bc.select = select;
        bc.active = active;
        bc.colodID = id;
        bc.isMotor = isMotor;
        bc.id2Color = new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(1, 0, 1) };
      }
      Serializable(root, type, null);
      return root;
    }

    /// <summary>
    /// Help figures are half-transparent views whose renderer is off until enabled; they have no
    /// body or collider.
    /// </summary>
    static GameObject Help(string name, Vector2 size, bool isMotor)
    {
      GameObject root = Root(name, "Untagged");
      GameObject view = Child(root, "view", Vector2.zero, size, new Color(1, 1, 1, 0.5f));
      HelpFigure hf = root.AddComponent<HelpFigure>();
      hf.sr = view.GetComponent<SpriteRenderer>();
      hf.sr.enabled = false;
      hf.isMotor = isMotor;
      return root;
    }

    /// <summary>
    /// Outlines in local units -2..2: a triangle, a cup open at the top with walls 0.5 thick, and
    /// eight points on a circle of radius 2.
    /// </summary>
    static readonly Vector2[] triangle = { new Vector2(-2, -2), new Vector2(0, 2), new Vector2(2, -2) };
    static readonly Vector2[] glass = { new Vector2(-2, 2), new Vector2(-2, -2), new Vector2(2, -2), new Vector2(2, 2), new Vector2(1.5f, 2), new Vector2(1.5f, -1.5f), new Vector2(-1.5f, -1.5f), new Vector2(-1.5f, 2) };
    static readonly Vector2[] ring = { new Vector2(0, 2), new Vector2(1.4f, 1.4f), new Vector2(2, 0), new Vector2(1.4f, -1.4f), new Vector2(0, -2), new Vector2(-1.4f, -1.4f), new Vector2(-2, 0), new Vector2(-1.4f, 1.4f) };

    /// <summary>
    /// Repeated calls reuse the same cached prefabs. The figure kinds differ in SO type, color,
    /// play body type and extra body components.
    /// </summary>
    public static ObjectBuilder AddObjectBuilder(GameObject parent)
    {
      const RigidbodyType2D dyn = RigidbodyType2D.Dynamic, fixd = RigidbodyType2D.Static;
      ObjectBuilder ob = parent.AddComponent<ObjectBuilder>();
      ob.rectangleObject = Get("Rectangle", () => Rect(SO.rectangle, wood, dyn));
      ob.circleObject = Get("Circle", () => Circle(SO.circle, wood, dyn));
      ob.boltObject = Get("Bolt", () => Pin("Bolt", SO.bolt, false, false));
      ob.motorObject = Get("Motor", () => Pin("Motor", SO.motor, true, false));
      ob.penObject = Get("Pen", () => Pin("Pen", SO.pen, false, true));
      ob.complexObject = Get("Complex", () =>
      {
        GameObject root = Root("Complex", "Untagged");
        root.AddComponent<ComplexController>();
        Serializable(root, SO.complex, null);
        return root;
      });
      ob.staticRectangle = Get("StaticRectangle", () => Rect(SO.sRectangle, stone, fixd));
      ob.staticCircle = Get("StaticCircle", () => Circle(SO.sCircle, stone, fixd));
      ob.staticTriangle = Get("StaticTriangle", () => Polygon(SO.sTriangle, stone, fixd, triangle));
      ob.dynamicRectangle = Get("DynamicRectangle", () => Rect(SO.dRectangle, blue, dyn));
      ob.dynamicCircle = Get("DynamicCircle", () => Circle(SO.dCircle, blue, dyn));
      ob.orangeRectangle = Get("OrangeRectangle", () => Rect(SO.oRect, orange, dyn, b => b.AddComponent<OrangeFigure>()));
      ob.orangeCircle = Get("OrangeCircle", () => Circle(SO.oCircle, orange, dyn, b => b.AddComponent<OrangeFigure>()));
      ob.dynamicGlass = Get("DynamicGlass", () => Polygon(SO.dGlass, blue, dyn, glass));
      ob.dynamicRing = Get("DynamicRing", () => Polygon(SO.dRing, blue, dyn, ring));
      ob.redZone = Get("RedZone", () => Rect(SO.rRectangle, red, fixd, b => b.AddComponent<RedZone>()));
      // The water body becomes a trigger used by a BuoyancyEffector2D, so bodies inside it are
      // acted on by the effector rather than blocked by a solid collider.
      ob.waterZone = Get("WaterZone", () => Rect(SO.bRectangle, water, fixd, b =>
      {
        b.GetComponent<PlayObject>().colliderEnable = false;
        b.GetComponent<Collider2D>().isTrigger = true;
        b.GetComponent<Collider2D>().usedByEffector = true;
        b.AddComponent<BuoyancyEffector2D>();
        b.AddComponent<WaterController>();
      }));
      // Green figures are dynamic in play and carry GreenFigure; the yellow zone is a static
      // trigger with EndGameZone and a hidden 2 x 2 effect child.
      ob.greenSquare = Get("GreenSquare", () => Static(SO.gRectangle, green, false, dyn, b => b.AddComponent<GreenFigure>()));
      ob.greenCircle = Get("GreenCircle", () => Static(SO.gCircle, green, true, dyn, b => b.AddComponent<GreenFigure>()));
      ob.yellowZone = Get("YellowZone", () => Static(SO.yRectangle, yellow, false, fixd, b =>
      {
        b.GetComponent<PlayObject>().colliderEnable = false;
        b.GetComponent<Collider2D>().isTrigger = true;
        b.AddComponent<EndGameZone>();
        b.AddComponent<YellowController>().effect = Child(b, "effect", Vector2.zero, Vector2.one * 2, Color.white, false);
      }));
      // Help views take the real figure sizes: rectSize, the circle's 2-unit size, and the 0.6 pin
      // icon.
      ob.helpRectangleObject = Get("HelpRectangle", () => Help("HelpRectangle", rectSize, false));
      ob.helpCircleObject = Get("HelpCircle", () => Help("HelpCircle", Vector2.one * (circleScale / 0.335f), false));
      ob.helpBoltObject = Get("HelpBolt", () => Help("HelpBolt", new Vector2(0.6f, 0.6f), false));
      ob.helpMotorObject = Get("HelpMotor", () => Help("HelpMotor", new Vector2(0.6f, 0.6f), true));
      return ob;
    }
  }
}
