/*
 * Snapshot of a rectangle's position, z rotation and sprite size that round-trips through base64
 * text. The constructor copies the values from a RectController, and Serialize writes the object
 * with BinaryFormatter. Deserialize reads such a string back and applies the stored values to the
 * controller given at construction. A nested binder limits deserialization to this one type.
 */
using UnityEngine;
using DG.Tweening;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

[Serializable]
public class RectSerialization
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
    [NonSerialized]
    private RectController rectController;

    private sealed class RectSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Any type name other than this class's full name throws, and the whole deserialization
        /// fails.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(RectSerialization).FullName)
            {
                return typeof(RectSerialization);
            }

            throw new SerializationException("Unexpected type in rect data: " + typeName);
        }
    }

    public RectSerialization(RectController rectController)
    {
        this.rectController = rectController;

        positionX = rectController.transform.position.x;
        positionY = rectController.transform.position.y;
        positionZ = rectController.transform.position.z;

        rotation = rectController.transform.rotation.eulerAngles.z;

        var spriteRenderer = rectController.rect.GetComponent<SpriteRenderer>();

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
    /// Expects the base64 payload at data[2]; a shorter array or bad base64 throws before anything
    /// changes. Position, then rotation (only z, with x and y set to zero), then sprite size are
    /// applied.
    /// </summary>
    public void Deserialize(string[] data)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        formatter.Binder = new RectSerializationBinder();
        byte[] bytes = Convert.FromBase64String(data[2]);

        MemoryStream stream = new MemoryStream(bytes);
        RectSerialization saved = (RectSerialization)formatter.Deserialize(stream);

        rectController.transform.position = new Vector3(saved.positionX, saved.positionY, saved.positionZ);

        rectController.transform.eulerAngles = new Vector3(0, 0, saved.rotation);

        var spriteRenderer = rectController.rect.GetComponent<SpriteRenderer>();

        spriteRenderer.size = new Vector2(saved.scaleX, saved.scaleY);

        stream.Close();
    }
}
