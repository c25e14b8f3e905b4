// Lead's temporary shells (visual): delete each line as the real type is written.
namespace UnityEngine {
	public class ParticleSystem : Component { internal static void InternalUpdateAll(float dt) { } }
	public class Renderer : Component { } public class Material : Object { } public class Mesh : Object { }
	public class Texture : Object { } public class Texture2D : Texture { } public class Camera : Behaviour { }
	public class AudioSource : Behaviour { } public class AudioClip : Object { }
	public static class GUILayout { }
}
namespace UnityEngine.UI {
	public class Button : Behaviour { internal static bool InternalClick(string objectName) { return false; } }
}
