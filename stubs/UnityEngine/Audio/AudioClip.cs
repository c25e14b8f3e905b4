// Engine stand-in: AudioClip, a named length of sound (and optional sample data); nothing is played.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		int sampleCount;
		int channelCount = 1;
		int sampleRate = 44100;
		float[] data;

		// Length in seconds from the sample count and frequency.
		public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }
		public int samples { get { return sampleCount; } }
		public int channels { get { return channelCount; } }
		public int frequency { get { return sampleRate; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.sampleCount = Math.Max(0, lengthSamples);
			clip.channelCount = Math.Max(1, channels);
			clip.sampleRate = Math.Max(1, frequency);
			return clip;
		}

		public bool SetData(float[] values, int offsetSamples)
		{
			if (values == null) return false;
			if (data == null) data = new float[sampleCount * channelCount];
			int start = offsetSamples * channelCount;
			for (int i = 0; i < values.Length && start + i < data.Length; i++) data[start + i] = values[i];
			return true;
		}

		public bool GetData(float[] values, int offsetSamples)
		{
			if (values == null) return false;
			int start = offsetSamples * channelCount;
			for (int i = 0; i < values.Length; i++)
				values[i] = data != null && start + i < data.Length ? data[start + i] : 0f;
			return true;
		}
	}
}
