// Engine stand-in: UnityEngine.Object — names, instance ids, the "fake null" of destroyed objects,
// Destroy / DestroyImmediate / DontDestroyOnLoad, Instantiate and the FindObject(s)OfType searches.
using System;

namespace UnityEngine {
	public class Object {
		static int nextInstanceId;

		internal readonly int instanceId;
		internal string objectName = "";
		internal bool destroyed;        // really gone: compares equal to null from now on
		internal bool destroyQueued;    // Destroy was called; it happens at the end of the frame
		HideFlags flags;

		public Object() {
			instanceId = ++nextInstanceId;
			// The editor's serializer: null serialized fields of game scripts get their empty values.
			Serializer.ApplyDefaults(this);
		}

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value ?? ""; }

		public HideFlags hideFlags {
			get { return flags; }
			set { flags = value; }
		}

		public override int GetHashCode() { return instanceId; }

		public override bool Equals(object other) {
			Object o = other as Object;
			if (other != null && ReferenceEquals(o, null)) return false;
			return this == o;
		}

		public override string ToString() {
			if (destroyed) return "null";
			return name + " (" + GetType().FullName + ")";
		}

		// The fake null: a destroyed object equals null and converts to false.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public static bool operator ==(Object x, Object y) {
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		// ---- Destroy ----

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			Runtime.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) {
			if (IsNull(obj)) return;
			Runtime.DestroyNow(obj, allowDestroyingAssets);
		}

		public static void DontDestroyOnLoad(Object target) {
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go == null) return;
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// ---- Instantiate ----

		public static Object Instantiate(Object original) {
			return Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Cloner.Instantiate(original, null, false, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Instantiate((Object)original, position, rotation);
		}

		// ---- Find ----

		public static Object FindObjectOfType(Type type) {
			Object[] all = Runtime.FindObjects(type, true);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object {
			return (T)FindObjectOfType(typeof(T));
		}

		// The array's runtime element type is the requested type, so it can be cast to T[].
		public static Object[] FindObjectsOfType(Type type) {
			return Runtime.FindObjects(type, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return (T[])Runtime.FindObjects(typeof(T), false);
		}
	}
}
