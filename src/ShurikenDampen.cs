using UnityEngine;

/// <summary>
/// Slows every particle of this object's system each frame; speed is how fast velocity drains
/// (0 leaves it alone, 2 halves it in about a third of a second).
/// </summary>
public class ShurikenDampen : MonoComponent
{
	public float speed = 2.0f;

	private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[0];

	void LateUpdate()
	{
		ParticleSystem system = this.particleSystem;
		if (!system || this.speed <= 0.0f)
			return;

		if (this.particles.Length < system.particleCount)
			this.particles = new ParticleSystem.Particle[system.particleCount];

		float keep = 1.0f / (1.0f + this.speed * Time.deltaTime);
		int count = system.GetParticles(this.particles);
		for (int i = 0; i < count; i++)
			this.particles[i].velocity *= keep;
		system.SetParticles(this.particles, count);
	}
}
