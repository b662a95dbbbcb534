/*
 * Saves the player's construction as a string of object records and rebuilds it, keeping it apart
 * from the objects that belong to a custom level. Solution2String skips level objects, renumbers
 * the rest and writes figures before joints. Build splits the string on colons and hands each
 * record to ObjectBuilder by its type, either as playable parts or, for a custom level, as hint
 * figures. The save and load pairs route the string through PlayerData, PlayerPrefs or the level
 * manager's temporary field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SolutionStorage : Singleton<SolutionStorage>
{
    /// <summary>
    /// Bolts, motors and pens count as joints, which Solution2String writes after all figures and
    /// does not renumber.
    /// </summary>
    private static bool IsJoint(SerializableObject so)
    {
        return so.type == SerializableObject.SerializebleType.bolt ||
               so.type == SerializableObject.SerializebleType.motor ||
               so.type == SerializableObject.SerializebleType.pen;
    }

    // figures of a custom level are built untouchable: they belong to the level, not to the solution
    private static bool IsLevelObject(SerializableObject so)
    {
        // An object with no PlayObject in its children is not a level object, so it is saved and
        // cleared with the solution.
        PlayObject po = so.GetComponentInChildren<PlayObject>();
        return po != null && !po.touchable;
    }

    public string Solution2String()
    {
        List<SerializableObject> figures = new List<SerializableObject>();
        List<SerializableObject> joints = new List<SerializableObject>();
        // Handles start at 1 and are pushed above every level object's handle: level handles 1 to
        // 4 make the figures start at 5.
        int handle = 1;

        foreach (SerializableObject so in FindObjectsOfType<SerializableObject>())
        {
            if (IsLevelObject(so))
            {
                handle = Mathf.Max(handle, so.handle + 1);
            }
            else if (IsJoint(so))
            {
                joints.Add(so);
            }
            else
            {
                figures.Add(so);
            }
        }

        // Only figures are renumbered, in the order they were found; joint handles keep their
        // values.
        foreach (SerializableObject so in figures)
        {
            so.handle = handle++;
        }

        string data = string.Empty;
        // Records are joined here with no separator of their own; Build splits on ':' and skips
        // entries with fewer than three comma fields, such as the empty one before a leading
        // colon.
        foreach (SerializableObject so in figures)
        {
            data += so.SerializeMe();
        }
        foreach (SerializableObject so in joints)
        {
            data += so.SerializeMe();
        }
        return data;
    }

    /// <summary>
    /// Builds playable parts from a saved string and returns the accepted records, each prefixed by
    /// ':'.
    /// </summary>
    public string String2Solution(string data, bool enumMotors, int layer)
    {
        return Build(data, enumMotors, layer, false);
    }

    private string Build(string data, bool enumMotors, int layer, bool asCustomLevel)
    {
        string built = string.Empty;
        // Null or empty data builds nothing and returns an empty string.
        if (string.IsNullOrEmpty(data))
        {
            return built;
        }

        ObjectBuilder ob = ObjectBuilder.instance;
        foreach (string entry in data.Split(':'))
        {
            string[] s = entry.Split(',');
            SerializableObject.SerializebleType type;
            // Entries with fewer than three fields or an unknown type name are skipped, so blank
            // pieces between colons do no harm.
            if (s.Length < 3 || !Enum.TryParse(s[0], out type))
            {
                continue;
            }

            // In custom-level mode, rectangles, circles, bolts and motors become hint figures, and
            // the other shape types receive the flag themselves. Pens are built the same way in
            // both modes. The layer applies only to normal rectangles and circles, and enumMotors
            // only to normal motors.
            switch (type)
            {
                case SerializableObject.SerializebleType.rectangle: if (asCustomLevel) ob.HelpRectByString(s); else ob.RectangleByString(s, layer); break;
                case SerializableObject.SerializebleType.circle: if (asCustomLevel) ob.HelpCircleByString(s); else ob.CircleByString(s, layer); break;
                case SerializableObject.SerializebleType.bolt: if (asCustomLevel) ob.HelpBoltByString(s); else ob.BoltByString(s); break;
                case SerializableObject.SerializebleType.motor: if (asCustomLevel) ob.HelpMotorByString(s); else ob.MotorByString(s, enumMotors); break;
                case SerializableObject.SerializebleType.pen: ob.PenByString(s); break;
                case SerializableObject.SerializebleType.sRectangle: ob.sRectangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.sCircle: ob.sCircleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.sTriangle: ob.sTriangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.dRectangle: ob.dRectangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.dCircle: ob.dCircleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.oRect: ob.oRectangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.oCircle: ob.oCircleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.gRectangle: ob.gRectangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.gCircle: ob.gCircleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.yRectangle: ob.yRectangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.rRectangle: ob.rRectangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.bRectangle: ob.bRectangleByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.dGlass: ob.dGlassByString(s, asCustomLevel); break;
                case SerializableObject.SerializebleType.dRing: ob.dRingByString(s, asCustomLevel); break;
                // Types with no case here are skipped and are not copied into the result.
                default: continue;
            }
            // Each accepted record is added back with a leading colon, so the result can be parsed
            // again by the same split.
            built += ":" + entry;
            BuildCounter.BuildObjectType part;
            // For playable builds only, a record whose type name also parses as a BuildObjectType
            // raises the new-build event with that part.
            if (!asCustomLevel && Enum.TryParse(s[0], out part))
            {
                EventManager.SetEvent(BuildPanel.eOnNewBuildClick, part);
            }
        }
        return built;
    }

    public void ClearSolution()
    {
        // Destroys every non-level object at once, then empties the background panel's external
        // connection list.
        foreach (SerializableObject so in FindObjectsOfType<SerializableObject>())
        {
            // The null check skips objects already destroyed earlier in this loop, for example
            // children of an object destroyed before them.
            if (so != null && !IsLevelObject(so))
            {
                DestroyImmediate(so.gameObject);
            }
        }
        BackgroundPanel.instance.GetComponent<HingeManager>().ExtConnections.Clear();
    }

    public void SaveLevel(int level)
    {
        PlayerData.SetLevelSolution(level, Solution2String());
        // PlayerPrefs.Save writes to disk now instead of at application exit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// None of the loaders clear existing objects before building; they add to the scene.
    /// </summary>
    public void LoadSlot(int level)
    {
        String2Solution(PlayerData.GetLevelSolution(level), false, Layers.SandboxLayer);
    }

    public void SaveSanboxAutosave()
    {
        PlayerData.SetSanboxAutosave(Solution2String());
        PlayerPrefs.Save();
    }

    public void LoadSanboxAutosave()
    {
        String2Solution(PlayerData.GetSanboxAutosave(), false, Layers.SandboxLayer);
    }

    public void SaveSolution(string tag)
    {
        PlayerPrefs.SetString(tag, Solution2String());
        PlayerPrefs.Save();
    }

    public void LoadSolution(string tag)
    {
        String2Solution(PlayerPrefs.GetString(tag), false, Layers.SandboxLayer);
    }

    public void LoadCustomLevel()
    {
        // Builds the current custom level on the default layer as hint and level figures, then
        // tags every level object in the scene LevelShape.
        Build(CustomLevelsManager.curLevel.levelData, false, Layers.DefaultLayer, true);
        foreach (SerializableObject so in FindObjectsOfType<SerializableObject>())
        {
            if (IsLevelObject(so))
            {
                so.tag = "LevelShape";
            }
        }
    }

    public void SaveEditorLevel()
    {
        // The editor level is kept in the manager's temporary field, not in PlayerPrefs.
        CustomLevelsManager.tempLevelBuilder = Solution2String();
    }

    public void LoadTempLevelBuilder()
    {
        String2Solution(CustomLevelsManager.tempLevelBuilder, false, Layers.SandboxLayer);
    }
}
