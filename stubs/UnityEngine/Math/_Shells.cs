// Lead's temporary shells (math): delete each line as the real type is written.
namespace UnityEngine {
	public struct Vector2 { } public struct Vector3 { } public struct Vector4 { } public struct Quaternion { }
	public struct Matrix4x4 { } public static class Mathf { } public static class Random { } public struct Color { }
	public struct Color32 { } public struct Rect { } public struct Ray { } public struct Bounds { }
	public class AnimationCurve { } public struct Keyframe { } public struct LayerMask { internal static string[] layerNames = new string[32]; }
}
