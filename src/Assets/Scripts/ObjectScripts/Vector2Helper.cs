/*
 * 2D helpers: counterclockwise rotation by degrees, reading the z angle, and turning a transform
 * to face a point.
 */
using UnityEngine;

public class Vector2Helper
{
	public static Vector2 Rotate(Vector2 v, float angle)
	{
		float rad = angle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(rad);
		float sin = Mathf.Sin(rad);
		return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
	}

	public static float Angle(GameObject go)
	{
		return go.transform.eulerAngles.z;
	}

	public static void LookAt(Transform transform, Vector2 position, Vector3 axis)
	{
		Vector2 dir = position - (Vector2)transform.position;
		// Atan2 gives the direction's angle from the x axis, so the x axis faces the point when
		// the axis is forward.
		transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg, axis);
	}
}
