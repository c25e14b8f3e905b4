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
	}
}
