// Engine stand-in: the legacy ParticleEmitter. It holds its settings and a particle count that
// ClearParticles, Emit and Simulate change; nothing is simulated per particle or drawn.
using System;

namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEnergy = 3f;
		public float maxEnergy = 3f;
		public float minEmission = 50f;
		public float maxEmission = 50f;

		[NonSerialized] int count;

		public void ClearParticles()
		{
			count = 0;
		}

		// Advances by t seconds: particles live for the mean energy, and while emitting the live
		// count settles at the mean emission rate times that lifetime.
		public void Simulate(float t)
		{
			if (t <= 0f) return;
			float energy = (minEnergy + maxEnergy) * 0.5f;
			float rate = (minEmission + maxEmission) * 0.5f;
			int survivors = t >= energy ? 0 : count;
			int emitted = emit ? (int)(rate * Math.Min(t, energy)) : 0;
			count = survivors + emitted;
		}
	}
}
