// Engine stand-in: Component — the part of a GameObject; forwards lookups and messages to its object,
// carries the 4.x shortcut properties and the EngineEnable/EngineDisable hooks for built-in components.
using System;

namespace UnityEngine {
	public class Component : Object {
		[NonSerialized] internal GameObject owner;
		[NonSerialized] internal bool live;          // EngineEnable was called (and OnEnable for scripts)
		[NonSerialized] internal bool destroying;    // destruction under way: must not become live again
		[NonSerialized] internal int creationOrder;

		// Hooks for built-in components (see the contract): called when the component becomes live
		// (scene object, active in hierarchy, and enabled for a Behaviour) and when it stops being live.
		internal virtual void EngineEnable() { }
		internal virtual void EngineDisable() { }

		internal override string GetName() { return owner != null ? owner.name : objectName; }
		internal override void SetName(string value) { if (owner != null) owner.name = value; else objectName = value ?? ""; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner != null ? owner.transformComponent : null; } }

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		// Old (4.x) shortcut properties.
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { owner.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { owner.BroadcastMessage(methodName, parameter, options); }
	}
}
