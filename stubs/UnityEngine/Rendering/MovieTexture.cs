// Engine stand-in: MovieTexture. The host gives its duration (and audio clip); playing only keeps
// time: it plays for the duration (forever when looping) in game time. Nothing is decoded.
using System;

namespace UnityEngine
{
	public class MovieTexture : Texture
	{
		public float duration { get; set; }
		public AudioClip audioClip { get; set; }
		public bool loop;

		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;
		[NonSerialized] float pausedAt = -1f;

		public MovieTexture()
		{
			name = string.Empty;
		}

		public bool isReadyToPlay { get { return true; } }

		public bool isPlaying
		{
			get
			{
				if (!playing || pausedAt >= 0f) return false;
				return loop || Time.time - startedAt < duration;
			}
		}

		public void Play()
		{
			if (playing && pausedAt >= 0f)
			{
				// Resume where it was paused.
				startedAt = Time.time - pausedAt;
				pausedAt = -1f;
				return;
			}
			if (isPlaying) return;
			playing = true;
			pausedAt = -1f;
			startedAt = Time.time;
		}

		public void Pause()
		{
			if (isPlaying) pausedAt = Time.time - startedAt;
		}

		public void Stop()
		{
			playing = false;
			pausedAt = -1f;
		}
	}
}
