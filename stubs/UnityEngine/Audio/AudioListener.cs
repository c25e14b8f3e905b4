// Engine stand-in: AudioListener with the global volume and pause; nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
