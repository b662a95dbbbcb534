/*
 * Tag names, and groups of them, used to collect build objects and to test whether an object
 * carries a tag from the instrument group.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectTags
{
    public static string MaterialsObjects = "MaterialObjects";
    public static string BackgroundObject = "BackgroundObject";
    public static string InstrumentObjects = "InstrumentObjects";

    /// <summary>
    /// The arrays copy the tag strings when the type is initialised, so reassigning those fields
    /// later does not change them.
    /// </summary>
    public static string[] groupBuildObjects = new string[] { MaterialsObjects, InstrumentObjects };
    public static string[] groupForInstrumentObjects = new string[] { MaterialsObjects, BackgroundObject };

    /// <summary>
    /// Collects every active object with either build tag, materials first and then instruments;
    /// the list is empty when none are found.
    /// </summary>
    public static List<GameObject> FindBuildObjects()
    {
        List<GameObject> result = new List<GameObject>();

        foreach (var i in groupBuildObjects)
        {
            GameObject[] tagObjects = GameObject.FindGameObjectsWithTag(i);
            if (tagObjects.Length > 0)
            {
                result.AddRange(tagObjects);
            }
        }

        return result;
    }

    /// <summary>
    /// True when go has the materials or background tag.
    /// </summary>
    public static bool isForInstrument(GameObject go)
    {
        foreach(var i in groupForInstrumentObjects)
        {
            if (go.CompareTag(i))
            {
                return true;
            }
        }

        return false;
    }
}
