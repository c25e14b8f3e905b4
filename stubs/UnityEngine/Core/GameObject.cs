// Engine stand-in: GameObject — name, tag, layer, active state, its components (found by type, base type,
// interface or class name), messages, and the static Find searches over live scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		internal bool activeSelfFlag = true;
		internal bool activeInHierarchyFlag = true;
		internal bool isAsset;              // a prefab asset: no lifecycle, not found by Find*
		internal bool hold;                 // lifecycle waits (scene builder running, or being cloned)
		internal bool dontDestroyOnLoad;
		internal string tagValue = "Untagged";
		internal int layerValue;

		public GameObject() : this("GameObject") { }

		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components) {
			objectName = name ?? "";
			Runtime.RegisterGameObject(this);
			Type transformType = typeof(Transform);
			if (components != null)
				foreach (Type t in components)
					if (t != null && typeof(RectTransform).IsAssignableFrom(t)) transformType = t;
			transformComponent = (Transform)Runtime.AddComponentRaw(this, transformType);
			if (components != null)
				foreach (Type t in components)
					if (t != null && !typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return transformComponent; } }
		public bool isStatic { get; set; }

		public string tag {
			get { return tagValue; }
			// Any tag is taken here, and null or empty becomes "Untagged"; Unity throws when the
			// tag is not defined in the tag manager.
			set { tagValue = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public int layer {
			get { return layerValue; }
			set {
				if (value < 0 || value > 31) { Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); return; }
				layerValue = value;
			}
		}

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy { get { return activeInHierarchyFlag; } }

		public void SetActive(bool value) {
			// A destroyed object returns here without a word, unlike Unity, which throws
			// MissingReferenceException when a destroyed GameObject is used.
			if (destroyed || activeSelfFlag == value) return;
			activeSelfFlag = value;
			UpdateActiveInHierarchy();
		}

		// Recomputes activeInHierarchy here and below; components that start or stop being live get
		// their calls (Awake, OnEnable / OnDisable), coroutines end on deactivation.
		internal void UpdateActiveInHierarchy() {
			Transform parent = transformComponent != null ? transformComponent.parentTransform : null;
			bool now = activeSelfFlag && (parent == null || parent.gameObject.activeInHierarchyFlag);
			if (now == activeInHierarchyFlag) return;
			activeInHierarchyFlag = now;
			if (!now)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			foreach (Component c in components.ToArray()) Runtime.Refresh(c);
			if (transformComponent == null) return;
			foreach (Transform child in transformComponent.children.ToArray())
				if (!child.destroyed && child.gameObject.activeInHierarchyFlag != now) child.gameObject.UpdateActiveInHierarchy();
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) {
			if (destroyed) return null;
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) {
				Debug.LogError("AddComponent asking for invalid type " + (componentType == null ? "null" : componentType.Name));
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType)) {
				if (typeof(RectTransform).IsAssignableFrom(componentType) && !(transformComponent is RectTransform))
					return Runtime.ReplaceTransform(this, componentType);
				Debug.LogWarning("Can't add component '" + componentType.Name + "' to " + name + " because such a component is already added");
				return null;
			}
			foreach (RequireComponent req in (RequireComponent[])componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			// DisallowMultipleComponent is not checked here, so a second copy of such a component
			// is added; Unity refuses it and returns null.
			Component c = Runtime.AddComponentRaw(this, componentType);
			Runtime.Refresh(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			if (type == null) return null;
			for (int i = 0; i < components.Count; i++)
				if (type.IsInstanceOfType(components[i])) return components[i];
			return null;
		}

		public Component GetComponent(string type) {
			for (int i = 0; i < components.Count; i++) {
				Type t = components[i].GetType();
				if (t.Name == type || t.FullName == type) return components[i];
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> result = new List<T>();
			GetComponents(result);
			return result.ToArray();
		}

		public void GetComponents<T>(List<T> results) {
			results.Clear();
			foreach (Component c in components)
				if (c is T) results.Add((T)(object)c);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component GetComponentInChildren(Type type, bool includeInactive) {
			if (!includeInactive && !activeInHierarchyFlag) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in transformComponent.children) {
				c = child.gameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> result = new List<T>();
			GetComponentsInChildren(includeInactive, result);
			return result.ToArray();
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) {
			results.Clear();
			List<Component> all = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, all);
			foreach (Component c in all) results.Add((T)(object)c);
		}

		internal void CollectInChildren(Type type, bool includeInactive, List<Component> into) {
			if (!includeInactive && !activeInHierarchyFlag) return;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform child in transformComponent.children)
				child.gameObject.CollectInChildren(type, includeInactive, into);
		}

		// ---- messages ----

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, true, options); }

		public void BroadcastMessage(string methodName) { Messages.Broadcast(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { Messages.Broadcast(this, methodName, parameter, true, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Messages.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Messages.Broadcast(this, methodName, parameter, true, options); }

		// ---- static searches (live scene objects that are active in hierarchy) ----

		public static GameObject Find(string name) {
			if (name == null) return null;
			if (name.Contains("/")) {
				string trimmed = name.TrimStart('/');
				int slash = trimmed.IndexOf('/');
				string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
				foreach (GameObject go in Runtime.LiveGameObjects())
					if (go.transformComponent.parentTransform == null && go.objectName == rootName && go.activeInHierarchyFlag) {
						if (slash < 0) return go;
						Transform t = go.transformComponent.Find(trimmed.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchyFlag) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Runtime.LiveGameObjects())
				if (go.activeInHierarchyFlag && go.objectName == name) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject go in Runtime.LiveGameObjects())
				if (go.activeInHierarchyFlag && go.tagValue == tag) result.Add(go);
			return result.ToArray();
		}
	}
}
