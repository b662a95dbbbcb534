/*
 * Gives each savable object a type tag and a handle. Its controller plugs in pfnSerialize and
 * pfnOnSelect. SerializeMe writes ":type,handle," before the controller's data, except for
 * complex, whose data is returned as is. With no serializer it returns an empty string.
 * MakeAsClone copies shape from a same-type object through its circle or rectangle controller.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class SerializableObject : MonoBehaviour
{
    public enum SerializebleType
    {
        /// <summary>
        /// Member names are written into saved strings through type's text form, so renaming one
        /// changes the saved format.
        /// </summary>
        rectangle, circle, bolt, motor, sFigure, sRectangle, dRectangle, dCircle, gRectangle, gCircle, yRectangle, rRectangle, bRectangle, complex, sCircle, sTriangle, dGlass, dRing, pen, oRect, oCircle
    };
    public SerializebleType type;
    /// <summary>
    /// Stays -1 until a builder sets it from sObject[1].
    /// </summary>
    public int handle = -1;
    public GameObject body;

    public delegate string dSerialize();
    public dSerialize pfnSerialize;

    public Action<InputEventData, GameObject> pfnOnSelect; 
    /// <summary>
    /// TouchManager calls this with (null, null) to deselect; without a handler it does nothing.
    /// </summary>
    public void OnSelect(InputEventData ied, GameObject go)
    {
        if (pfnOnSelect != null)
        {
            pfnOnSelect(ied, go);
        }
    }

    public string SerializeMe()
    {
        if (pfnSerialize != null)
        {
            string data = pfnSerialize();

            if (type == SerializebleType.complex)
            {
                return data;
            }


            // For example, type circle, handle 3 and data "1,2" give ":circle,3,1,2".
            return ":" + type + "," + handle + "," + data;
        } 
        return string.Empty;
    }

    public void MakeAsClone(GameObject clone)
    {
        SerializableObject so = clone.GetComponent<SerializableObject>();
        // Copies nothing when the types differ, when the clone has no SerializableObject, or when
        // the type is neither a listed circle nor a listed rectangle kind.
        if (so!=null && so.type == type)
        {
            if (type == SerializebleType.circle ||
                type == SerializebleType.dCircle ||
                type == SerializebleType.oCircle)
            {
                CircleController cc = GetComponent<CircleController>();
                if (cc != null)
                {
                    cc.MakeAsClone(clone);
                }
            }

            if (type == SerializebleType.rectangle ||
                type == SerializebleType.dRectangle || 
                type == SerializebleType.oRect ||
                type == SerializebleType.sRectangle)
            {
                RectController rc = GetComponent<RectController>();
                if (rc != null)
                {
                    rc.MakeAsClone(clone);
                }
            }
        }

    }

}
