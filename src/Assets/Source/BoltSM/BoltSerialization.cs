/*
 * Saves and restores one bolt as a Base64 string. UpdateData copies position, motorID and the
 * handles of the connected parts' parents from the controller, and Serialize writes that snapshot
 * with BinaryFormatter. Deserialize reads element 2 of the data array, accepts only this type
 * through its binder and writes position and motorID straight into the controller. It keeps the
 * from and to handles for the caller to resolve.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[Serializable]
public class BoltSerialization
{
	[SerializeField] public float positionX;
	[SerializeField] public float positionY;
	[SerializeField] public float positionZ;
	[SerializeField] public int from;
	[SerializeField] public int to;
	[SerializeField] public int motorID;
	[NonSerialized] private BoltController boltController;

	private sealed class BoltSerializationBinder : SerializationBinder
	{
		/// <summary>
		/// Returns this type for its own full name and throws SerializationException for any other
		/// type name.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName)
		{
			if(typeName == typeof(BoltSerialization).FullName)
				return typeof(BoltSerialization);
			throw new SerializationException("Unexpected type in bolt data: " + typeName);
		}
	}

	public BoltSerialization(BoltController boltController)
	{
		this.boltController = boltController;
	}

	/// <summary>
	/// Returns 0 for null objects or objects without a SerializableObject.
	/// </summary>
	private int GOHandle(GameObject go)
	{
		if(go == null) {
			return 0;
		}
		SerializableObject so = go.GetComponent<SerializableObject>();
		if(so != null) {
			return so.handle;
		}

		return 0;
	}

	/// <summary>
	/// Returns the parent object when there is one, and otherwise the object itself.
	/// </summary>
	private GameObject GetBody(GameObject go)
	{
		if(go == null) 
			return null;
		if(go.transform.parent != null)
			return go.transform.parent.gameObject;
		return go;
	}

	public void UpdateData()
	{
		positionX = boltController.transform.position.x;
		positionY = boltController.transform.position.y;
		positionZ = boltController.transform.position.z;
		motorID = boltController.motorID;

		from = GOHandle(GetBody(boltController.connectedFrom));
		to = GOHandle(GetBody(boltController.connectedTo));
	}

	public string Serialize()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		MemoryStream memoryStream = new MemoryStream();
		
		binaryFormatter.Serialize(memoryStream, this);
		
		memoryStream.Position = 0;
		return Convert.ToBase64String(memoryStream.ToArray());
	}

	public void Deserialize(string[] data)
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Binder = new BoltSerializationBinder();
		byte[] memData = Convert.FromBase64String(data[2]);
		MemoryStream mem = new MemoryStream(memData);

		BoltSerialization bp = 
			(BoltSerialization)binaryFormatter.Deserialize(mem);

		boltController.transform.position = new Vector3(bp.positionX, bp.positionY, bp.positionZ);

		from = bp.from;
		to = bp.to;
		// Goes through the motorID setter, so an id outside the colour table leaves the previous
		// id.
		boltController.motorID = bp.motorID;

		mem.Close();
	}
}
