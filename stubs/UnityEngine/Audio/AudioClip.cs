// Engine stand-in: AudioClip, a named length of sound (and optional sample data); nothing is played.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		int sampleCount;
		int sampleRate = 44100;

		public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.sampleCount = Math.Max(0, lengthSamples);
			clip.sampleRate = Math.Max(1, frequency);
			return clip;
		}
	}
}
