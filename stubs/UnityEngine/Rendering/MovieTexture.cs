// Engine stand-in: MovieTexture. The host gives its duration (and audio clip); playing only keeps
// time: it plays for the duration in game time. Nothing is decoded.
using System;

namespace UnityEngine
{
	public class MovieTexture : Texture
	{
		public float duration { get; set; }
		public AudioClip audioClip { get; set; }

		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		public MovieTexture()
		{
			name = string.Empty;
		}

		public bool isPlaying
		{
			get
			{
				return playing && Time.time - startedAt < duration;
			}
		}

		public void Play()
		{
			if (isPlaying) return;
			playing = true;
			startedAt = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
