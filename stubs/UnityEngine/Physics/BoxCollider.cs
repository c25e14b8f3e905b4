// Engine stand-in: BoxCollider (center and size in local space).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			s = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z));
		}
	}
}
