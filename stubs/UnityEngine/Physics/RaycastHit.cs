// Engine stand-in: RaycastHit (what the physics queries return) and QueryTriggerInteraction.
namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1 }

	public struct RaycastHit
	{
		internal Vector3 m_Point;
		internal Collider m_Collider;

		public Vector3 point { get { return m_Point; } set { m_Point = value; } }
		public Collider collider { get { return m_Collider; } }
	}
}
