// Engine stand-in: ScriptableObject — data assets (Awake and OnEnable when made, OnValidate at the end of an
// Engine.Assets() scope).
namespace UnityEngine {
	public class ScriptableObject : Object {
		internal static void Born(ScriptableObject so) {
			Runtime.NoteScriptableObject(so);
			ScriptInfo info = ScriptInfo.Get(so.GetType());
			ScriptInfo.Call(info.awake, so);
			ScriptInfo.Call(info.onEnable, so);
		}
	}
}
