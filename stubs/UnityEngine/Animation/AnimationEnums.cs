// Engine stand-in: the legacy animation enums.
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1, BasedOnClipBounds = 2, BasedOnUserBounds = 3 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
}
