// Engine stand-in: MeshCollider, used as the box around the mesh's vertices (a unit box without a mesh).
namespace UnityEngine
{
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			if (sharedMesh != null && sharedMesh.vertexCount > 0)
			{
				Bounds b = sharedMesh.bounds;
				c = b.center;
				s = b.size;
				return;
			}
			c = Vector3.zero;
			s = Vector3.one;
		}
	}
}
