/*
 * Snapshot of a pen for saving: its world position and the handle of the body it is attached to,
 * written with BinaryFormatter and carried as a Base64 string. UpdateData must run before
 * Serialize to fill the fields from the controller. Deserialize reads the third element of the
 * given array, accepts only this class while binding, moves the controller to the stored position
 * and copies the handle into to.
 */
using UnityEngine;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters;

[Serializable] 
public class PenSerialization {
	/// <summary>
	/// Kept out of the serialized data, so only the four data fields are written.
	/// </summary>
	[NonSerialized] private PenController penController; 
	[SerializeField] public float positionX;
	[SerializeField] public float positionY;
	[SerializeField] public float positionZ;
	[SerializeField] public int to;

	private sealed class PenSerializationBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			if (typeName == typeof(PenSerialization).FullName) {
				return typeof(PenSerialization);
			}
			throw new SerializationException("Unexpected type: " + typeName);
		}
	}

	public PenSerialization(PenController penController) {
		this.penController = penController;
	}

	/// <summary>
	/// Returns 0 both for null and for an object without a SerializableObject.
	/// </summary>
	private int GOHandle(GameObject go) {
		if (go == null) {
			return 0;
		}
		SerializableObject so = go.GetComponent<SerializableObject>();
		if (so != null) {
			return so.handle;
		}
		return 0;
	}

	/// <summary>
	/// A child object is replaced by its parent, so the saved handle belongs to the owning body.
	/// </summary>
	private GameObject GetBody(GameObject go) {
		if (go == null) {
			return null;
		}
		if (go.transform.parent != null) {
			return go.transform.parent.gameObject;
		}
		return go;
	}

	public void UpdateData() {
		positionX = penController.transform.position.x;
		positionY = penController.transform.position.y;
		positionZ = penController.transform.position.z;
		to = GOHandle (GetBody(penController.connectedTo));
	}
		
	public string Serialize() {
		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream ms = new MemoryStream();
		bf.Serialize (ms, this);
		ms.Position = 0;
		return Convert.ToBase64String (ms.ToArray ());
	}
		
	public void Deserialize(string[] data) {
		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new PenSerializationBinder();
		byte[] dataArray = Convert.FromBase64String(data[2]); 
		MemoryStream ms = new MemoryStream(dataArray);
		PenSerialization serData = (PenSerialization)bf.Deserialize(ms);

		penController.transform.position = new Vector3 (serData.positionX, serData.positionY, serData.positionZ);

		to = serData.to;
		ms.Close ();
	}
}
