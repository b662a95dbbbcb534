/*
 * Holds an object, its PlayObject, and a position and rotation.
 */
using UnityEngine;

public class PlayObjectState
{
	public GameObject go;
	public PlayObject po;
	public Vector3 position;
	public Quaternion rotation;
}
