// Engine stand-in: Mesh holds vertex data (arrays are copied in and out, as the engine does) and
// computes its bounds and normals.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] vertexList = new Vector3[0];
		Vector3[] normalList = new Vector3[0];
		Vector4[] tangentList = new Vector4[0];
		Vector2[] uvList = new Vector2[0];
		Vector2[] uv2List = new Vector2[0];
		Color[] colorList = new Color[0];
		int[][] subMeshes = new int[][] { new int[0] };
		Bounds meshBounds;

		public Mesh()
		{
			name = string.Empty;
		}

		public int vertexCount { get { return vertexList.Length; } }

		public Vector3[] vertices
		{
			get { return Copy(vertexList); }
			set { vertexList = Copy(value); }
		}

		public Vector3[] normals
		{
			get { return Copy(normalList); }
			set { normalList = Copy(value); }
		}

		public Vector4[] tangents
		{
			get { return Copy(tangentList); }
			set { tangentList = Copy(value); }
		}

		public Vector2[] uv
		{
			get { return Copy(uvList); }
			set { uvList = Copy(value); }
		}

		public Vector2[] uv2
		{
			get { return Copy(uv2List); }
			set { uv2List = Copy(value); }
		}

		public Color[] colors
		{
			get { return Copy(colorList); }
			set { colorList = Copy(value); }
		}

		public Color32[] colors32
		{
			get
			{
				Color32[] result = new Color32[colorList.Length];
				for (int i = 0; i < result.Length; i++) result[i] = colorList[i];
				return result;
			}
			set
			{
				colorList = new Color[value == null ? 0 : value.Length];
				for (int i = 0; i < colorList.Length; i++) colorList[i] = value[i];
			}
		}

		// All sub-meshes' triangles together; setting them makes one sub-mesh and updates the bounds.
		public int[] triangles
		{
			get
			{
				int total = 0;
				foreach (int[] s in subMeshes) total += s.Length;
				int[] result = new int[total];
				int at = 0;
				foreach (int[] s in subMeshes)
				{
					s.CopyTo(result, at);
					at += s.Length;
				}
				return result;
			}
			set
			{
				subMeshes = new int[][] { Copy(value) };
				RecalculateBounds();
			}
		}

		public int subMeshCount
		{
			get { return subMeshes.Length; }
			set
			{
				int count = Math.Max(1, value);
				Array.Resize(ref subMeshes, count);
				for (int i = 0; i < count; i++) if (subMeshes[i] == null) subMeshes[i] = new int[0];
			}
		}

		public int[] GetTriangles(int submesh)
		{
			return Copy(subMeshes[submesh]);
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= subMeshes.Length) subMeshCount = submesh + 1;
			subMeshes[submesh] = Copy(triangles);
			RecalculateBounds();
		}

		public Bounds bounds
		{
			get { return meshBounds; }
			set { meshBounds = value; }
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool keepVertexLayout)
		{
			vertexList = new Vector3[0];
			normalList = new Vector3[0];
			tangentList = new Vector4[0];
			uvList = new Vector2[0];
			uv2List = new Vector2[0];
			colorList = new Color[0];
			subMeshes = new int[][] { new int[0] };
			meshBounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		public void RecalculateBounds()
		{
			if (vertexList.Length == 0)
			{
				meshBounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = vertexList[0];
			Vector3 max = vertexList[0];
			foreach (Vector3 v in vertexList)
			{
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			meshBounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Each vertex normal is the normalized sum of the (area-weighted) normals of its triangles.
		public void RecalculateNormals()
		{
			Vector3[] result = new Vector3[vertexList.Length];
			foreach (int[] tris in subMeshes)
			{
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					int a = tris[i], b = tris[i + 1], c = tris[i + 2];
					if (a >= result.Length || b >= result.Length || c >= result.Length) continue;
					Vector3 face = Vector3.Cross(vertexList[b] - vertexList[a], vertexList[c] - vertexList[a]);
					result[a] += face;
					result[b] += face;
					result[c] += face;
				}
			}
			for (int i = 0; i < result.Length; i++) result[i] = result[i].normalized;
			normalList = result;
		}

		public void RecalculateTangents()
		{
			tangentList = new Vector4[vertexList.Length];
		}

		public void MarkDynamic()
		{
		}

		public void Optimize()
		{
		}

		// Copies all data from another mesh (used by BakeMesh and the MeshFilter copy).
		internal void CopyFrom(Mesh other)
		{
			vertexList = Copy(other.vertexList);
			normalList = Copy(other.normalList);
			tangentList = Copy(other.tangentList);
			uvList = Copy(other.uvList);
			uv2List = Copy(other.uv2List);
			colorList = Copy(other.colorList);
			subMeshes = new int[other.subMeshes.Length][];
			for (int i = 0; i < subMeshes.Length; i++) subMeshes[i] = Copy(other.subMeshes[i]);
			meshBounds = other.meshBounds;
		}

		static T[] Copy<T>(T[] source)
		{
			return source == null ? new T[0] : (T[])source.Clone();
		}
	}
}
