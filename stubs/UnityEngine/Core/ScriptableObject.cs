// Engine stand-in: ScriptableObject — data assets made with CreateInstance (serializer defaults applied,
// Awake and OnEnable called as the engine does; OnValidate at the end of an Engine.Assets() scope).
using System;

namespace UnityEngine {
	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type) {
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) {
				Debug.LogError("CreateInstance: " + (type == null ? "null" : type.Name) + " is not a ScriptableObject type");
				return null;
			}
			ScriptableObject so = (ScriptableObject)Serializer.NewInstance(type);
			Born(so);
			return so;
		}

		public static ScriptableObject CreateInstance(string className) {
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in a.GetTypes())
					if (t.Name == className && typeof(ScriptableObject).IsAssignableFrom(t)) return CreateInstance(t);
			Debug.LogError("CreateInstance: unknown class '" + className + "'");
			return null;
		}

		internal static void Born(ScriptableObject so) {
			Runtime.NoteScriptableObject(so);
			ScriptInfo info = ScriptInfo.Get(so.GetType());
			ScriptInfo.Call(info.awake, so);
			ScriptInfo.Call(info.onEnable, so);
		}
	}
}
