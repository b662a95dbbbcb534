/*
 * Builds level objects from prefabs. Build places a new instance at the input system's current
 * position. In sandbox or custom-level mode it also moves the instance to the requested layer. The
 * longer overload can also copy shape from a clone, makes the new object the touch manager's
 * selection and turns camera panning off. Each ...ByString method creates one prefab and passes
 * the string array to that prefab's controller to deserialize. Many also set the
 * SerializableObject handle from sObject[1] and pin z to 0. With asCustomLevel they mark the
 * PlayObject untouchable. BuildByString hands whole solution strings to SolutionStorage.
 */
using UnityEngine;

public class ObjectBuilder : Singleton<ObjectBuilder>
{
    /// <summary>
    /// Prefabs assigned in the inspector, each used only by the method of the matching kind.
    /// </summary>
    public GameObject rectangleObject;
    public GameObject circleObject;
    public GameObject boltObject;
    public GameObject motorObject;
    public GameObject complexObject;
    public GameObject penObject;
    public GameObject greenSquare;
    public GameObject greenCircle;
    public GameObject yellowZone;
    public GameObject redZone;
    public GameObject waterZone;
    public GameObject staticRectangle;
    public GameObject staticCircle;
    public GameObject staticTriangle;

    public GameObject dynamicRectangle;
    public GameObject dynamicCircle;

    public GameObject orangeRectangle;
    public GameObject orangeCircle;

    public GameObject dynamicGlass;
    public GameObject dynamicRing;


    /// <summary>
    /// Prefabs for the HelpFigure objects built by the Help...ByString methods.
    /// </summary>
    public GameObject helpRectangleObject;
    public GameObject helpCircleObject;
    public GameObject helpBoltObject;
    public GameObject helpMotorObject;
    /// <summary>
    /// Filled in Start from touchShift: negative by default, positive when the left sidebar setting
    /// is on.
    /// </summary>
    Vector2 shiftBySide = new Vector2(0, 0);
    /// <summary>
    /// Event name key for EventManager.
    /// </summary>
    public static string eOnDestroyBuldObject = "eOnDestroyBuldObject";
    /// <summary>
    /// Magnitude used for shiftBySide.
    /// </summary>
    public float touchShift = 2.0f;

    private void SetLayer(GameObject go, int layer)
    { 
        // Outside sandbox and custom-level modes, the requested layer is ignored and the prefab's
        // layers stay.
        if (GameController.instance.sandBoxMode ||
               GameController.instance.customLevelMode)
        {
            go.layer = layer;
            // Only direct children are changed; grandchildren and children on the non-collider
            // layer keep their own layer.
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                GameObject obj = go.transform.GetChild(i).gameObject;
                if (obj.layer != Layers.nonColliderLayer)
                {
                    obj.layer = layer;
                }
            }
        }
    }

    /// <summary>
    /// Plain placement: no selection change and no camera change. A call with only two arguments
    /// binds to this overload, because C# prefers it over one with omitted optional parameters.
    /// </summary>
    public GameObject Build(GameObject type, int layer)
    {

        GameObject newObject = GameObject.Instantiate(type);
       
        newObject.transform.position = InputSystem.instance.curPosition;
        SetLayer(newObject, layer);
        return newObject;
    }

    // method for copy objects
    private SerializableObject MakeAsClone(GameObject go, GameObject clone)
    {
        SerializableObject so = go.GetComponent<SerializableObject>();
        if (so != null)
        {
            so.MakeAsClone(clone);
        }
        return so;
    }

    public GameObject Build(GameObject type, int layer, GameObject clone = null, bool noShift = false)
    {
        Vector2 shift = new Vector2(0, 0);
        if (noShift)
        {
            shift = new Vector2(0, 0);
        }
        GameObject newObject = GameObject.Instantiate(type);
        
        newObject.transform.position = InputSystem.instance.curPosition + shift;
        SetLayer(newObject, layer);
        // Shape is copied after the layer is set. SerializableObject.MakeAsClone copies only when
        // clone has the same type.
        if (clone != null)
        {
            MakeAsClone(newObject, clone);
        }
        SerializableObject so = newObject.GetComponent<SerializableObject>();
        // The TouchManager may be absent from the scene. When set here, the previous selection is
        // not told to deselect.
        if (so != null && TouchManager.instance!=null)
        {
            TouchManager.instance.selectedObject = so;
        }        
        // Camera panning is turned off right after creation.
        CameraScale.instance.MoveEnable(false);

        return newObject;
    }

    private void SetUntouchable(GameObject go)
    {
        // Finds the first PlayObject on the object or any of its children.
        PlayObject po = go.GetComponentInChildren<PlayObject>();
        if (po != null)
        {
            po.touchable = false;
        }
    }

    public string BuildByString(string sObject, bool enumMotors = false, int layer = 0)
    {
        // Returns whatever SolutionStorage returns for the whole string.
        return SolutionStorage.instance.String2Solution(sObject, enumMotors, layer);
    }

    /// <summary>
    /// Changes only z, keeping x and y.
    /// </summary>
    private void ChangeZPos(GameObject go, float z)
    {
        Vector3 pos = go.transform.position;
        pos.z = z;
        go.transform.position = pos;
    }

    /// <summary>
    /// sObject must have at least two entries, and sObject[1] must parse as an int, or int.Parse
    /// throws. This pattern repeats in each method below that sets handle.
    /// </summary>
    public void rRectangleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(redZone);
        RectController rc = newObject.GetComponent<RectController>();
        rc.RectDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
        // In custom levels the root and the controller's rect object are both put on layer 9.
        if (GameController.instance != null && GameController.instance.customLevel)
        {
            rc.rect.layer = 9;
            newObject.layer = 9;
        }
    }



    public void bRectangleByString(string[] sObject, bool asCustomLevel = false)
    {
        // With no water prefab assigned, nothing is created.
        if (waterZone != null)
        {
            GameObject newObject = GameObject.Instantiate(waterZone);
            RectController rc = newObject.GetComponent<RectController>();
            rc.RectDeserialize(sObject);
            newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
            if (asCustomLevel)
            {
                SetUntouchable(newObject);
            }
            // The 0 set here is replaced just after, so z ends at 5.
            ChangeZPos(newObject, 0);
            newObject.transform.position = new Vector3(
                newObject.transform.position.x, 
                newObject.transform.position.y, 5);
        }
    }

    public void gRectangleByString(string[] sObject, bool asCustomLevel = false)
    {

        // The handle is set after z here; the order has no effect between these steps.
        GameObject newObject = GameObject.Instantiate(greenSquare);
        StaticController sc = newObject.GetComponent<StaticController>();
        sc.RectDeserialize(sObject);
        ChangeZPos(newObject, 0);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
    }

    public void gCircleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(greenCircle);
        StaticController sc = newObject.GetComponent<StaticController>();
        sc.RectDeserialize(sObject);
        ChangeZPos(newObject, 0);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
    }

    /// <summary>
    /// Same pattern as the static builders, with the yellowZone prefab.
    /// </summary>
    public void yRectangleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(yellowZone);
        StaticController sc = newObject.GetComponent<StaticController>();
        sc.RectDeserialize(sObject);
        ChangeZPos(newObject, 0);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
            // Only custom-level builds clear lockScan on the first YellowController among the
            // children; otherwise the prefab's value stays.
            sc.GetComponentInChildren<YellowController>().lockScan = false;
        }
    }




    /// <summary>
    /// Layer-based variant: it uses SetLayer rather than asCustomLevel and does not touch z or
    /// touchability.
    /// </summary>
    public void RectangleByString(string[] sObject, int layer)
    {
        GameObject newObject = GameObject.Instantiate(rectangleObject);
        SetLayer(newObject, layer);
        RectController rc = newObject.GetComponent<RectController>();
        rc.RectDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
    }

    /// <summary>
    /// Static rectangle: RectController deserializes, z is pinned to 0, and the handle comes from
    /// sObject[1].
    /// </summary>
    public void sRectangleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(staticRectangle);


        RectController rc = newObject.GetComponent<RectController>();
        rc.RectDeserialize(sObject);
        ChangeZPos(newObject, 0);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
    }

    public void sCircleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(staticCircle);


        CircleController cc = newObject.GetComponent<CircleController>();
        cc.CircleDeserialize(sObject);
        ChangeZPos(newObject, 0);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
    }

    /// <summary>
    /// Polygon-based variant; z is pinned last, after the handle is set.
    /// </summary>
    public void sTriangleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(staticTriangle);


        PolygonController pc = newObject.GetComponent<PolygonController>();
        pc.PolygonDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
    }

    /// <summary>
    /// Same polygon pattern with the dynamicGlass prefab.
    /// </summary>
    public void dGlassByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(dynamicGlass);


        PolygonController pc = newObject.GetComponent<PolygonController>();
        pc.PolygonDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
    }

    /// <summary>
    /// Same polygon pattern with the dynamicRing prefab.
    /// </summary>
    public void dRingByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(dynamicRing);


        PolygonController pc = newObject.GetComponent<PolygonController>();
        pc.PolygonDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
    }

    /// <summary>
    /// Same rectangle pattern with the orangeRectangle prefab.
    /// </summary>
    public void oRectangleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(orangeRectangle);


        RectController rc = newObject.GetComponent<RectController>();
        rc.RectDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
    }

    public void dRectangleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(dynamicRectangle);


        RectController rc = newObject.GetComponent<RectController>();
        rc.RectDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
    }



    /// <summary>
    /// Circle counterpart of RectangleByString: layer via SetLayer, z left as deserialized.
    /// </summary>
    public void CircleByString(string[] sObject, int layer)
    {
        GameObject newObject = GameObject.Instantiate(circleObject);
        SetLayer(newObject, layer);
        CircleController cc = newObject.GetComponent<CircleController>();
        cc.CircleDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
    }

    /// <summary>
    /// Same circle pattern with the dynamicCircle prefab.
    /// </summary>
    public void dCircleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(dynamicCircle);


        CircleController cc = newObject.GetComponent<CircleController>();
        cc.CircleDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
    }

    public void oCircleByString(string[] sObject, bool asCustomLevel = false)
    {
        GameObject newObject = GameObject.Instantiate(orangeCircle);


        CircleController cc = newObject.GetComponent<CircleController>();
        cc.CircleDeserialize(sObject);
        newObject.GetComponent<SerializableObject>().handle = int.Parse(sObject[1]);
        if (asCustomLevel)
        {
            SetUntouchable(newObject);
        }
        ChangeZPos(newObject, 0);
    }

    /// <summary>
    /// Only BoltController deserializes here; no handle, layer or z is set.
    /// </summary>
    public void BoltByString(string[] sObject)
    {
        GameObject newObject = GameObject.Instantiate(boltObject);
        BoltController bc = newObject.GetComponent<BoltController>();
        bc.BoltDeserialize(sObject);
    }

    /// <summary>
    /// Only PenController deserializes; no handle, layer or z is set.
    /// </summary>
    public void PenByString(string[] sObject)
    {
        GameObject newObject = GameObject.Instantiate(penObject);
        PenController pc = newObject.GetComponent<PenController>();
        pc.PenDeserialize(sObject);
    }

    public void MotorByString(string[] sObject, bool enumMotor = false)
    {
        GameObject newObject = GameObject.Instantiate(motorObject);
        BoltController bc = newObject.GetComponent<BoltController>();
        bc.BoltDeserialize(sObject);
        if (enumMotor)
        {
            // With enumMotor, takes a free motor switch from PlayPanel, enables it and ties it to
            // this motor by id. When none is free, motorID keeps its deserialized value.
            MotorSwitch ms = PlayPanel.instance.GetEmptyMotorSwitch();
            if (ms != null)
            {
                PlayPanel.instance.EnableMotorSwitch(ms);
                bc.motorID = ms.id;
            }
        }
    }

    /// <summary>
    /// HelpFigure.Deserialize gets the whole array; the same holds for the other help builders.
    /// </summary>
    public void HelpRectByString(string[] sObject)
    {
        GameObject newObject = GameObject.Instantiate(helpRectangleObject);
        HelpFigure hf = newObject.GetComponent<HelpFigure>();
        hf.Deserialize(sObject);
    }

    public void HelpCircleByString(string[] sObject)
    {
        GameObject newObject = GameObject.Instantiate(helpCircleObject);
        HelpFigure hf = newObject.GetComponent<HelpFigure>();
        hf.Deserialize(sObject);

    }

    public void HelpBoltByString(string[] sObject)
    {
        GameObject newObject = GameObject.Instantiate(helpBoltObject);
        HelpFigure hf = newObject.GetComponent<HelpFigure>();
        hf.Deserialize(sObject);

    }

    public void HelpMotorByString(string[] sObject)
    {
        GameObject newObject = GameObject.Instantiate(helpMotorObject);
        HelpFigure hf = newObject.GetComponent<HelpFigure>();
        hf.Deserialize(sObject);

    }

    void Start()
    {
        // Negative touchShift by default, flipped to positive when the left sidebar setting is on.
        shiftBySide = new Vector2(-touchShift, 0);
        if (PlayerData.leftSideBar.val)
        {
            shiftBySide.x = touchShift;
        }
    }
}
