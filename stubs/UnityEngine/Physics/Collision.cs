// Engine stand-in: Collision (what OnCollisionEnter/Stay/Exit receive) and ContactPoint.
using System.Collections;

namespace UnityEngine
{
	public struct ContactPoint
	{
		internal Vector3 m_Point;
		internal Vector3 m_Normal;
		internal Collider m_ThisCollider;
		internal Collider m_OtherCollider;
		internal float m_Separation;

		public Vector3 point { get { return m_Point; } }
		public Vector3 normal { get { return m_Normal; } }
		public Collider thisCollider { get { return m_ThisCollider; } }
		public Collider otherCollider { get { return m_OtherCollider; } }
		public float separation { get { return m_Separation; } }
	}

	// Seen from one side of a contact: the other collider, its body, and the contact (normal pointing
	// towards this side).
	public class Collision : IEnumerable
	{
		internal Collider m_Collider;
		internal Rigidbody m_Rigidbody;
		internal Vector3 m_RelativeVelocity;
		internal Vector3 m_Impulse;
		internal ContactPoint[] m_Contacts = new ContactPoint[0];

		public Collider collider { get { return m_Collider; } }
		public Rigidbody rigidbody { get { return m_Rigidbody; } }
		public Transform transform { get { return m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform; } }
		public GameObject gameObject { get { return m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject; } }
		public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
		public Vector3 impulse { get { return m_Impulse; } }
		public ContactPoint[] contacts { get { return m_Contacts; } }
		public int contactCount { get { return m_Contacts.Length; } }

		public ContactPoint GetContact(int index) { return m_Contacts[index]; }

		public IEnumerator GetEnumerator() { return m_Contacts.GetEnumerator(); }
	}
}
