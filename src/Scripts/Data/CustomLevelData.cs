/*
 * Converts level data to and from a Base64 string with BinaryFormatter. Deserialize reads into a
 * temporary instance through a binder that accepts only this class's type name, then copies each
 * field into this instance. CompareTo sorts by number, highest first.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// CustomLevelData used to store game data of a custom level.
/// </summary>
[Serializable()]
public class CustomLevelData : IComparable<CustomLevelData>
{
    [SerializeField]
    public string levelID;
    [SerializeField]
    public string authorID;
    [SerializeField]
    public string authorNick;
    [SerializeField]
    public string levelName;
    [SerializeField]
    public string levelDescription;
    [SerializeField]
    public string levelData;
    [SerializeField]
    public string levelIcon;
    [SerializeField]
    public string datetime;
    [SerializeField]
    public int number;
    [SerializeField]
    public int version;

    /// <summary>
    /// The assembly name is ignored; any type name other than this class's throws
    /// SerializationException and stops deserialization.
    /// </summary>
    private sealed class CustomLevelDataBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(CustomLevelData).FullName)
            {
                return typeof(CustomLevelData);
            }
            throw new SerializationException("Unexpected type in custom level data: " + typeName);
        }
    }

    /// <summary>
    /// Sorting puts number 5 before 2. A null other counts as smaller, so nulls come first in an
    /// ascending sort.
    /// </summary>
    public int CompareTo(CustomLevelData other)
    {
        if (other == null)
        {
            return 1;
        } else if (this.number > other.number)
        {
            return -1;
        } else if(this.number < other.number)
        {
            return 1;
        } else
        {
            return 0;
        }
    }

    public string Serialize()
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();
        bFormatter.Serialize(stream, this);
        stream.Position = 0;
        // ToArray copies the stream's whole contents whatever its position.
        return Convert.ToBase64String(stream.ToArray());
    }

    public void Deserialize(string data)
    {
        BinaryFormatter bFormatter = new BinaryFormatter();
        bFormatter.Binder = new CustomLevelDataBinder();
        // Invalid Base64 throws FormatException before any field is changed.
        byte[] bytes = Convert.FromBase64String(data);
        MemoryStream stream = new MemoryStream(bytes);
        CustomLevelData cld = (CustomLevelData)bFormatter.Deserialize(stream);
        // Every field must be copied here by hand; a field added to the class but not listed keeps
        // its old value.
        this.levelID = cld.levelID;
        this.authorID = cld.authorID;
        this.authorNick = cld.authorNick;
        this.levelName = cld.levelName;
        this.levelDescription = cld.levelDescription;
        this.levelData = cld.levelData;
        this.levelIcon = cld.levelIcon;
        this.datetime = cld.datetime;
        this.number = cld.number;
        this.version = cld.version;
        stream.Close();

    }
}
