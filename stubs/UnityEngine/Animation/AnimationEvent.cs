// Engine stand-in: AnimationEvent, a named call at a time in a clip. Unlike the engine, a missing
// receiver is not an error by default (messageOptions = DontRequireReceiver).
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName = "";
		public string stringParameter = "";
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public SendMessageOptions messageOptions = SendMessageOptions.DontRequireReceiver;

		public AnimationEvent() { }

		// The state that fired it (set while it fires).
		public AnimationState animationState { get; internal set; }

		public bool isFiredByLegacy { get { return animationState != null; } }
		public bool isFiredByAnimator { get { return false; } }

		internal AnimationEvent Copy()
		{
			return (AnimationEvent)MemberwiseClone();
		}
	}
}
