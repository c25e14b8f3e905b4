// Lead's temporary shells (physanim): delete each line as the real type is written.
namespace UnityEngine {
	public static class Physics { internal static void InternalStep(float dt) { } }
	public class Collider : Component { } public class BoxCollider : Collider { } public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { } public class MeshCollider : Collider { } public class Rigidbody : Component { }
	public class Collision { } public struct RaycastHit { } public class Joint : Component { } public class ConfigurableJoint : Joint { }
	public class Animation : Behaviour { internal static void InternalUpdateAll(float dt) { } }
	public class AnimationState { } public class AnimationClip : Object { } public class AnimationEvent { }
}
