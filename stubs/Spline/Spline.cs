// Replacement for the spline components (Spline, SplineMesh): a spline keeps its nodes as child objects; the mesh
// only holds its segment count, nothing is built or drawn.
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
	public List<Transform> nodes = new List<Transform>();

	// Adds a node as a new child object, placed at the last node (or at the spline when it has none).
	public GameObject AddSplineNode()
	{
		var node = new GameObject("Spline Node");
		node.transform.SetParent(transform, false);
		nodes.RemoveAll(n => n == null);
		node.transform.position = nodes.Count > 0 ? nodes[nodes.Count - 1].position : transform.position;
		nodes.Add(node.transform);
		return node;
	}
}

public class SplineMesh : MonoBehaviour
{
	public int segmentCount = 0;
}
