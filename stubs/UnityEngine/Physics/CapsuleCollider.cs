// Engine stand-in: CapsuleCollider, used as the box around the capsule (direction 0 = x, 1 = y, 2 = z).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override void GetLocalBox(out Vector3 c, out Vector3 s)
		{
			c = center;
			float d = 2f * Mathf.Abs(radius);
			float h = Mathf.Max(Mathf.Abs(height), d);
			s = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
		}
	}
}
