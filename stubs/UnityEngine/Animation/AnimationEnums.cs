// Engine stand-in: the legacy animation enums.
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AnimationCullingType { AlwaysAnimate = 0 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
