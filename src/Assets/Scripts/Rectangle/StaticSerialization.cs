/*
 * Snapshot of a static figure's position, z rotation and sprite size that round-trips through
 * base64 text. The constructor copies the values from a StaticController, and Serialize writes the
 * object with BinaryFormatter. Deserialize decodes such a string and applies the stored values to
 * the controller captured at construction. A nested binder limits deserialization to this one
 * type.
 */
using UnityEngine;
using DG.Tweening;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

[Serializable]
public class StaticSerialization
{
    [SerializeField]
    public float positionX;
    [SerializeField]
    public float positionY;
    [SerializeField]
    public float positionZ;
    [SerializeField]
    public float rotation;
    /// <summary>
    /// Holds the sprite's drawn size (SpriteRenderer.size), not the transform scale.
    /// </summary>
    [SerializeField]
    public float scaleX;
    [SerializeField]
    public float scaleY;
    /// <summary>
    /// Left out of the payload, so it is null in the copy that is read back; Deserialize writes
    /// through this instance's field.
    /// </summary>
    [NonSerialized]
    private StaticController staticController;

    private sealed class StaticSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Any type name other than this class's full name throws, and the whole deserialization
        /// fails.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(StaticSerialization).FullName)
            {
                return typeof(StaticSerialization);
            }

            throw new SerializationException("Unexpected type in static figure data: " + typeName);
        }
    }

    public StaticSerialization(StaticController staticController)
    {
        this.staticController = staticController;

        positionX = staticController.transform.position.x;
        positionY = staticController.transform.position.y;
        positionZ = staticController.transform.position.z;

        // Only the z Euler angle is kept; Deserialize sets x and y to zero.
        rotation = staticController.transform.rotation.eulerAngles.z;

        var spriteRenderer = staticController.sFigure.GetComponent<SpriteRenderer>();

        scaleX = spriteRenderer.size.x;
        scaleY = spriteRenderer.size.y;
    }

    public string Serialize()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();

        formatter.Serialize(stream, this);
        stream.Position = 0;

        return Convert.ToBase64String(stream.ToArray());
    }

    /// <summary>
    /// Expects the base64 payload at data[2]; a shorter array or bad base64 throws before the
    /// figure changes. Position, rotation and sprite size are then applied in that order.
    /// </summary>
    public void Deserialize(string[] data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new StaticSerializationBinder();
        byte[] bytes = Convert.FromBase64String(data[2]);

        MemoryStream stream = new MemoryStream(bytes);
        StaticSerialization saved = (StaticSerialization)formatter.Deserialize(stream);

        staticController.transform.position = new Vector3(saved.positionX, saved.positionY, saved.positionZ);

        staticController.transform.eulerAngles = new Vector3(0, 0, saved.rotation);

        var spriteRenderer = staticController.sFigure.GetComponent<SpriteRenderer>();

        spriteRenderer.size = new Vector2(saved.scaleX, saved.scaleY);

        stream.Close();
    }
}
