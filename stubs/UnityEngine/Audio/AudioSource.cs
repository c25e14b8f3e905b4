// Engine stand-in: AudioSource. Nothing is heard; it keeps the playing time of its clip, which
// advances with unscaled game time times pitch, so isPlaying is true for the clip's length after
// Play (for ever when looping).
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float panStereo;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		public bool ignoreListenerPause;
		public bool bypassEffects;

		// Play state: the clip position at `since` (unscaled time); the sound starts at `since`.
		[NonSerialized] bool playing;
		[NonSerialized] bool paused;
		[NonSerialized] float since;
		[NonSerialized] float offset;
		[NonSerialized] float oneShotsUntil;

		static float Now { get { return Time.unscaledTime; } }

		float Position(float now)
		{
			float position = offset + Math.Max(0f, now - since) * Math.Abs(pitch);
			if (loop && clip != null && clip.length > 0f) position %= clip.length;
			return position;
		}

		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled) return false;
				if (Now < oneShotsUntil) return true;
				if (!playing || paused || clip == null) return false;
				if (Now < since) return true;
				return loop || Position(Now) < clip.length;
			}
		}

		public float time
		{
			get
			{
				if (clip == null) return 0f;
				if (paused || !playing) return offset;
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

		// The delay is in samples at 44.1 kHz, as the old engine call takes it.
		public void Play(ulong delay)
		{
			PlayAt(Now + delay / 44100f);
		}

		public void PlayDelayed(float delay)
		{
			PlayAt(Now + Math.Max(0f, delay));
		}

		// A playing source starts over; a paused or stopped one starts from its time (0 after Stop).
		void PlayAt(float start)
		{
			if (playing && !paused) offset = 0f;
			playing = true;
			paused = false;
			since = start;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			PlayOneShot(oneShot, 1f);
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale)
		{
			if (oneShot == null || Math.Abs(pitch) < 1e-6f) return;
			oneShotsUntil = Math.Max(oneShotsUntil, Now + oneShot.length / Math.Abs(pitch));
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			offset = 0f;
			oneShotsUntil = 0f;
		}

		public void Pause()
		{
			if (!playing || paused) return;
			offset = time;
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			since = Now;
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
