// Lead's temporary shells (core): delete each line as the real type is written.
namespace UnityEngine {
	public class Object { }
	public class GameObject : Object { }
	public class Component : Object { internal virtual void EngineEnable() { } internal virtual void EngineDisable() { } }
	public class Behaviour : Component { }
	public class MonoBehaviour : Behaviour { }
	public class Transform : Component { }
	public class RectTransform : Transform { }
	public class ScriptableObject : Object { }
	public class YieldInstruction { }
	public static class Time { }
	public static class Debug { }
	public static class Input { }
	public class PropertyAttribute : System.Attribute { }
}
namespace UnityEngine.Hosting {
	public static class Engine { internal static bool InternalConsumeClick(string label) { return false; } }
}
