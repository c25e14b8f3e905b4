// Engine stand-in: Collision, what OnCollisionEnter/Stay/Exit receive: the other collider and its body.
namespace UnityEngine
{
	public class Collision
	{
		internal Collider m_Collider;
		internal Rigidbody m_Rigidbody;
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
	}
}
