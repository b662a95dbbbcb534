/*
 * Places a hint sprite from serialized figure data and shows or hides it. Deserialize reads the
 * third string entry as Base64 and binary-deserializes it through a binder limited to the
 * rectangle, circle and bolt types. It then copies the position, plus rotation and size or scale,
 * from whichever type came back.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class HelpFigure : MonoBehaviour
{
    public SpriteRenderer sr;
    public bool isMotor;

    /// <summary>
    /// Any other type name throws SerializationException, so deserialization fails instead of
    /// creating that type.
    /// </summary>
    private sealed class HelpFigureBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(RectSerialization).FullName) return typeof(RectSerialization);
            if (typeName == typeof(CircleSerialization).FullName) return typeof(CircleSerialization);
            if (typeName == typeof(BoltSerialization).FullName) return typeof(BoltSerialization);

            throw new SerializationException("Unexpected type in help figure data: " + typeName);
        }
    }

    public void Show(bool isShow)
    {
        sr.enabled = isShow;
    }

    public void Deserialize(string[] data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new HelpFigureBinder();
        // The data must have at least three entries, and index 2 holds the figure.
        MemoryStream stream = new MemoryStream(Convert.FromBase64String(data[2]));
        object figure = formatter.Deserialize(stream);
        stream.Close();

        RectSerialization rect = figure as RectSerialization;
        if (rect != null)
        {
            transform.position = new Vector3(rect.positionX, rect.positionY, rect.positionZ);
            transform.eulerAngles = new Vector3(0, 0, rect.rotation);
            // Rectangles rotate and set the sprite's draw size, circles scale the transform and
            // bolts only move.
            sr.size = new Vector2(rect.scaleX, rect.scaleY);
        }

        CircleSerialization circle = figure as CircleSerialization;
        if (circle != null)
        {
            transform.position = new Vector3(circle.positionX, circle.positionY, circle.positionZ);
            sr.transform.localScale = new Vector3(circle.scaleX, circle.scaleY, 1.0f);
        }

        BoltSerialization bolt = figure as BoltSerialization;
        if (bolt != null)
        {
            transform.position = new Vector3(bolt.positionX, bolt.positionY, bolt.positionZ);
        }
    }
}
