/*
 * Snapshot of a circle's position and circle-child scale, written with BinaryFormatter and carried
 * as a Base64 string. Deserialize decodes such a string and applies the stored values back to the
 * controller this instance was built for.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

[Serializable]
public class CircleSerialization
{
    [System.NonSerialized]
    CircleController circleController;

    [SerializeField]
    public float positionX;
    [SerializeField]
    public float positionY;
    [SerializeField]
    public float positionZ;

    [SerializeField]
    public float scaleX;
    [SerializeField]
    public float scaleY;

    /// <summary>
    /// Limits deserialization to this exact type name. Any other type in the stream throws
    /// SerializationException.
    /// </summary>
    sealed class CircleBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(CircleSerialization).FullName)
            {
                return typeof(CircleSerialization);
            }
            throw new SerializationException("Unexpected type: " + typeName);
        }
    }

    /// <summary>
    /// The snapshot is taken at construction, so Serialize writes the values of that moment.
    /// Deserialize uses only the controller and ignores these fields.
    /// </summary>
    public CircleSerialization(CircleController circleController)
    {
        this.circleController = circleController;

        positionX = circleController.transform.position.x;
        positionY = circleController.transform.position.y;
        positionZ = circleController.transform.position.z;
        var sc = circleController.circle.transform.localScale;
        scaleX = sc.x;
        scaleY = sc.y;
    }

    public string Serialize()
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bf.Serialize(stream, this);

        stream.Position = 0;
        return System.Convert.ToBase64String(stream.ToArray());
    }

    /// <summary>
    /// Reads the payload from data[2] only. The sprite size is rebuilt from the scale with the same
    /// 0.335 divisor UpdateView uses, so scale 0.67 gives size 2.
    /// </summary>
    public void Deserialize(string[] data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new CircleBinder();

        Byte[] bytes = System.Convert.FromBase64String(data[2]);
        MemoryStream ms = new MemoryStream(bytes);

        CircleSerialization deserializeData = (CircleSerialization)bf.Deserialize(ms);

        circleController.transform.position = new Vector3(deserializeData.positionX, deserializeData.positionY, deserializeData.positionZ);
        circleController.circle.transform.localScale = new Vector3(deserializeData.scaleX, deserializeData.scaleY, 1.0f);

        var sr = circleController.circle.GetComponent<SpriteRenderer>();
        sr.size = new Vector2(deserializeData.scaleX / 0.335f, deserializeData.scaleY / 0.335f);

        ms.Close();
    }
}
