// Title, attract screens and particle effects.
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests
{
	/// <summary>
	/// GameObject.Find returns only active objects, so a null result means the object is absent or
	/// inactive.
	/// </summary>
	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Steps frames until Time.time reaches the given time, allowing one extra second of frames;
	/// the result is ignored.
	/// </summary>
	static void RunTo(float seconds) { Harness.RunUntil(() => Time.time >= seconds, seconds + 1f); }

	[Fact]
	public void ContinueNeedsASavedTurnAndNewGameReachesEmpireSetup()
	{
		string save = Harness.Start("Title");
		Engine.Step();
		Assert.False(Find("Continue").GetComponent<UnityEngine.UI.Button>().interactable);
		// Setting turn 1 and saving, then restarting Title on the same folder, is what makes
		// Continue interactable.
		SaveManager.use.game.turn = 1;
		SaveManager.use.SaveGame();

		Harness.Start("Title", saveFolder: save);
		Engine.Step();
		Assert.True(Find("Continue").GetComponent<UnityEngine.UI.Button>().interactable);
		Engine.Click("New Game");
		Assert.True(Harness.RunUntil(() => SceneManager.GetActiveScene().name == "Empire Setup", 3f));
	}

	[Fact]
	public void FadesHoldTheirFromValueThroughTheDelayThenReachTheirToValue()
	{
		// Title's menu group: 0 to 1 after 0.5 s; Teaser's black image: 1 to 0 after 0.2 s.
		Harness.Start("Title");
		var group = Find("Canvas").GetComponent<CanvasGroup>();
		RunTo(0.45f);
		// At 0.45 s the menu group's 0.5 s delay has not yet passed, so alpha still holds its from
		// value of 0.
		Assert.Equal(0f, group.alpha);
		RunTo(1.6f);
		Assert.Equal(1f, group.alpha);

		Harness.Start("Teaser");
		var image = Find("Fade").GetComponent<Image>();
		RunTo(0.15f);
		Assert.Equal(1f, image.color.a);
		RunTo(1f);
		// Halfway through, the alpha must be strictly between the ends, which shows a gradual fade
		// rather than a jump.
		Assert.InRange(image.color.a, 0.05f, 0.95f);
		RunTo(1.8f);
		Assert.Equal(0f, image.color.a);
	}

	[Fact]
	public void TeaserPromptShowsFrom9_5To43_2AndTheMovieEndReloadsTheTeaser()
	{
		Harness.Start("Teaser");
		RunTo(9.4f);
		Assert.Null(Find("Press A"));
		RunTo(9.6f);
		Assert.Equal("Press A KeyboardMouse", Find("Press A").GetComponent<Image>().sprite.name);
		RunTo(43.1f);
		Assert.NotNull(Find("Press A"));
		RunTo(43.3f);
		Assert.Null(Find("Press A"));
		// The log is cleared so that only a reload at the movie's end can produce the message
		// below.
		Harness.log.Clear();
		RunTo(TeaserScene.MovieSeconds - 0.1f);
		Assert.False(Harness.Logged("Scene loaded: Teaser (3)"));
		RunTo(TeaserScene.MovieSeconds + 0.1f);
		Assert.True(Harness.Logged("Scene loaded: Teaser (3)"));

		// The key is held down and never released; Title must load within 30 frames.
		Engine.KeyDown("j");
		Assert.True(Harness.RunUntil(() => SceneManager.GetActiveScene().name == "Title", 0.5f));
	}

	[Fact]
	public void AdvectionBlendsAVelocityOnlyTowardLaterParticlesInTheDistanceBand()
	{
		Harness.Start();
		var go = new GameObject("Particles", typeof(ParticleSystem), typeof(Advection));
		var system = go.GetComponent<ParticleSystem>();
		// With emission off, only the three particles emitted below exist.
		system.emissionRate = 0f;
		go.GetComponent<Advection>().system = system;
		system.Emit(Vector3.zero, Vector3.zero, 1f, 5f, Color.white);
		system.Emit(new Vector3(0.05f, 0f, 0f), Vector3.right, 1f, 5f, Color.white);
		system.Emit(new Vector3(3f, 0f, 0f), Vector3.up, 1f, 5f, Color.white);
		Engine.Step();

		var particles = new ParticleSystem.Particle[3];
		system.GetParticles(particles);
		// After one frame the first particle has taken on 0.8/60, about 0.0133, of the second's
		// rightward velocity. The second particle is left unchanged, and the third, 3 units away,
		// stays outside the band.
		Assert.Equal(0.8f / 60f, particles[0].velocity.x, 4);
		Assert.Equal(Vector3.right, particles[1].velocity);
		Assert.Equal(Vector3.up, particles[2].velocity);
	}
}
