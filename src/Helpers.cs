using System;
using System.Globalization;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Small maths, transform and debug helpers shared by the scripts.
/// </summary>
public static class Helpers
{
	/// <summary>
	/// Maps value from inMin..inMax onto outMin..outMax, clamped to the output range. Either range
	/// may run backwards, e.g. 0..5 onto 0.6..0.2.
	/// </summary>
	public static float RemapRange(float value, float inMin, float inMax, float outMin, float outMax)
	{
		return Mathf.Lerp(outMin, outMax, PercentInRange(value, inMin, inMax));
	}

	/// <summary>
	/// Where value lies between min and max, from 0 to 1.
	/// </summary>
	public static float PercentInRange(float value, float min, float max)
	{
		if(Mathf.Approximately(min, max)) return value < min ? 0.0f : 1.0f;
		return Mathf.Clamp01((value - min) / (max - min));
	}

	/// <summary>
	/// The distance along ray to the plane with this normal lying offset from the origin, for
	/// ray.GetPoint. Negative when the plane is behind the ray; 0 when the ray runs parallel to it.
	/// </summary>
	public static float DistanceRayPlane(Ray ray, Vector3 planeNormal, float planeOffset)
	{
		float facing = Vector3.Dot(planeNormal, ray.direction);
		if(Mathf.Approximately(facing, 0.0f)) return 0.0f;
		return (planeOffset - Vector3.Dot(planeNormal, ray.origin)) / facing;
	}

	/// <summary>
	/// The vector shortened to at most max in length, with its direction kept.
	/// </summary>
	public static Vector3 VectorTruncate(Vector3 vector, float max)
	{
		if(vector.sqrMagnitude > max * max) {
			return vector.normalized * max;
		}
		return vector;
	}

	/// <summary>
	/// Parents child to parent and places it at the parent's origin, with no local rotation.
	/// </summary>
	public static void SetParentAndPosition(Transform child, Transform parent)
	{
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// The first component of the type on the object or on its nearest parent that has one.
	/// </summary>
	public static Component GetComponentUpwards(GameObject obj, Type type)
	{
		Transform current = obj.transform;
		while(current != null) {
			Component found = current.GetComponent(type);
			if(found) return found;
			current = current.parent;
		}
		return null;
	}

	/// <summary>
	/// -1 or 1, evenly.
	/// </summary>
	public static float CoinFlip()
	{
		return Random.value < 0.5f ? -1.0f : 1.0f;
	}

	/// <summary>
	/// The number with thousands separators, e.g. 12,500.
	/// </summary>
	public static string FormatInt(int value)
	{
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A random direction on the ground plane, of length 1.
	/// </summary>
	public static Vector3 GetUnitOncircle()
	{
		float angle = Random.Range(0.0f, Mathf.PI * 2.0f);
		return new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
	}

	/// <summary>
	/// A random world point on the surface of the object's mesh, each triangle weighted by its
	/// area.
	/// </summary>
	public static Vector3 GetRandomPointOnMesh(GameObject obj)
	{
		MeshFilter filter = obj.GetComponentInChildren<MeshFilter>();
		if(filter == null || filter.sharedMesh == null) {
			Debug.LogError("GetRandomPointOnMesh: no mesh on " + obj.name, obj);
			return obj.transform.position;
		}

		Vector3[] vertices = filter.sharedMesh.vertices;
		int[] triangles = filter.sharedMesh.triangles;
		int count = triangles.Length / 3;
		if(count == 0) {
			Debug.LogError("GetRandomPointOnMesh: empty mesh on " + obj.name, obj);
			return obj.transform.position;
		}

		float[] areas = new float[count];
		float total = 0.0f;
		for(int i = 0; i < count; i++) {
			Vector3 a = vertices[triangles[i * 3]];
			Vector3 b = vertices[triangles[i * 3 + 1]];
			Vector3 c = vertices[triangles[i * 3 + 2]];
			total += Vector3.Cross(b - a, c - a).magnitude * 0.5f;
			areas[i] = total;
		}

		float pick = Random.value * total;
		int chosen = count - 1;
		for(int i = 0; i < count; i++) {
			if(pick <= areas[i]) {
				chosen = i;
				break;
			}
		}

		// Folding the square onto the triangle keeps the point evenly spread.
		float u = Random.value;
		float v = Random.value;
		if(u + v > 1.0f) {
			u = 1.0f - u;
			v = 1.0f - v;
		}
		Vector3 p0 = vertices[triangles[chosen * 3]];
		Vector3 p1 = vertices[triangles[chosen * 3 + 1]];
		Vector3 p2 = vertices[triangles[chosen * 3 + 2]];
		Vector3 local = p0 + (p1 - p0) * u + (p2 - p0) * v;

		return filter.transform.TransformPoint(local);
	}

	/// <summary>
	/// Draws the three axes of a rotation as red, green and blue gizmo lines.
	/// </summary>
	public static void DrawXYZGizmo(Vector3 position, Quaternion rotation, float size)
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(position, position + rotation * Vector3.right * size);
		Gizmos.color = Color.green;
		Gizmos.DrawLine(position, position + rotation * Vector3.up * size);
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(position, position + rotation * Vector3.forward * size);
	}
}
