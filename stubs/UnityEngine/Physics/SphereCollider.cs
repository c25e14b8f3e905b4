// Engine stand-in: SphereCollider, used as the box around the sphere.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = Vector3.one * (2f * Mathf.Abs(radius));
		}
	}
}
