// Scene builder "Teaser" (3): the trailer movie on a screen, a swaying logo, the press-A prompt and a fade from black.
using UnityEngine;
using UnityEngine.UI;

public static class TeaserScene
{
	public const float MovieSeconds = 48f;

	public static void Build()
	{
		TitleScene.Make("Main Camera", null, typeof(Camera)).tag = "MainCamera";
		TitleScene.Make("Platform Manager", null, typeof(PlatformManager));
		var screen = TitleScene.Make("Movie Screen", null, typeof(MeshRenderer), typeof(AudioSource), typeof(TeaserPlay));
		screen.GetComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
		var movie = new MovieTexture { name = "Teaser", duration = MovieSeconds };
		movie.audioClip = AudioClip.Create("Teaser", (int)(MovieSeconds * 44100), 2, 44100, true);
		var play = screen.GetComponent<TeaserPlay>();
		play.movTexture = movie;
		TitleScene.Make("Logo", null, typeof(TeaserRotate), typeof(TeaserScale));

		// UI: the prompt (hidden until the movie shows it) with its controller glyph, and the fade image on top.
		var canvas = TitleScene.Make("Canvas", null, typeof(Canvas));
		var prompt = TitleScene.Make("Press A", canvas.transform, typeof(Image), typeof(PlatformSpecificImage));
		foreach (var entry in prompt.GetComponent<PlatformSpecificImage>().images) {
			entry.sprite = Sprite.Create(new Texture2D(32, 32), new Rect(0f, 0f, 32f, 32f), new Vector2(0.5f, 0.5f));
			entry.sprite.name = "Press A " + entry.controller;
		}
		prompt.SetActive(false);
		play.buttonNotice = prompt;
		var fade = TitleScene.Make("Fade", canvas.transform, typeof(Image), typeof(SimpleImageFadeDelay)).GetComponent<SimpleImageFadeDelay>();
		fade.GetComponent<Image>().color = Color.black;
		fade.delay = 0.2f; fade.fadeFrom = 1f; fade.fadeTo = 0f; fade.fadeTime = 1.5f;
	}
}
