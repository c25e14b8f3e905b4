// Engine stand-in: AudioSource. Nothing is heard; it keeps the playing time of its clip, which
// advances with unscaled game time times pitch, up to the clip's length.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f;
		public bool playOnAwake = true;

		// Play state: the clip position at `since` (unscaled time); the sound starts at `since`.
		[NonSerialized] bool playing;
		[NonSerialized] float since;
		[NonSerialized] float offset;

		static float Now { get { return Time.unscaledTime; } }

		float Position(float now)
		{
			return offset + Math.Max(0f, now - since) * Math.Abs(pitch);
		}

		public float time
		{
			get
			{
				if (clip == null) return 0f;
				if (!playing) return offset;
				float position = Position(Now);
				return Math.Min(position, clip.length);
			}
			set
			{
				offset = Math.Max(0f, value);
				since = Now;
			}
		}

		public void Play()
		{
			PlayAt(Now);
		}

		// A playing source starts over; a stopped one starts from its time (0 after Stop).
		void PlayAt(float start)
		{
			if (playing) offset = 0f;
			playing = true;
			since = start;
		}

		public void Stop()
		{
			playing = false;
			offset = 0f;
		}

		internal override void EngineEnable()
		{
			if (playOnAwake && clip != null) Play();
		}

		internal override void EngineDisable()
		{
			Stop();
		}
	}
}
