// Engine stand-in: Mesh holds vertex data (arrays are copied in and out, as the engine does).
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] vertexList = new Vector3[0];
		int[][] subMeshes = new int[][] { new int[0] };

		public Mesh()
		{
			name = string.Empty;
		}

		public Vector3[] vertices
		{
			get { return Copy(vertexList); }
			set { vertexList = Copy(value); }
		}

		// All sub-meshes' triangles together; setting them makes one sub-mesh.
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
			set { subMeshes = new int[][] { Copy(value) }; }
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool keepVertexLayout)
		{
			vertexList = new Vector3[0];
			subMeshes = new int[][] { new int[0] };
		}

		// Copies all data from another mesh (the MeshFilter copy).
		internal void CopyFrom(Mesh other)
		{
			vertexList = Copy(other.vertexList);
			subMeshes = new int[other.subMeshes.Length][];
			for (int i = 0; i < subMeshes.Length; i++) subMeshes[i] = Copy(other.subMeshes[i]);
		}

		static T[] Copy<T>(T[] source)
		{
			return source == null ? new T[0] : (T[])source.Clone();
		}
	}
}
