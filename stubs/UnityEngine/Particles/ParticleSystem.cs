// Engine stand-in: ParticleSystem with the old flat API. Particles are simulated (emitted, moved by
// their velocity and gravity, aged, killed at remaining lifetime <= 0); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local = 0, World = 1 }

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Particles keep only position, velocity, remaining lifetime, color and seed; Unity's
		/// Particle also carries size, rotation, angular velocity and start lifetime, which this
		/// stub has no members for.
		/// </summary>
		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
			public float remainingLifetime { get; set; }
			public Color32 startColor { get; set; }
			public uint randomSeed { get; set; }

			// Old names.
			public float lifetime { get { return remainingLifetime; } set { remainingLifetime = value; } }
			public Color32 color { get { return startColor; } set { startColor = value; } }
		}

		// Settings (copied by Instantiate). Defaults are the editor's for a new system.
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		/// <summary>
		/// Stored but never given to emitted particles here, since they have no size; Unity applies
		/// it as each new particle's start size.
		/// </summary>
		public float startSize = 1f;
		public Color startColor = new Color(1f, 1f, 1f, 1f);
		public float gravityModifier;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public int maxParticles = 1000;
		public float playbackSpeed = 1f;
		public ParticleSystemSimulationSpace simulationSpace = ParticleSystemSimulationSpace.Local;
		public uint randomSeed;

		// Run-time state.
		[NonSerialized] List<Particle> particles = new List<Particle>();
		[NonSerialized] bool playing;
		[NonSerialized] bool paused;
		[NonSerialized] float systemTime;
		[NonSerialized] float emitCarry;
		[NonSerialized] System.Random rng;

		static readonly List<ParticleSystem> liveSystems = new List<ParticleSystem>();

		public int particleCount { get { return particles.Count; } }

		internal override void EngineEnable()
		{
			if (!liveSystems.Contains(this)) liveSystems.Add(this);
			if (playOnAwake && !playing) Play(false);
		}

		internal override void EngineDisable()
		{
			liveSystems.Remove(this);
		}

		// Engine.Reset (tests).
		internal static void InternalReset()
		{
			liveSystems.Clear();
		}

		// Called by the core once per frame, after Update and the animations.
		internal static void InternalUpdateAll(float deltaTime)
		{
			foreach (ParticleSystem system in liveSystems.ToArray())
			{
				if (system == null || system.paused) continue;
				system.Step(deltaTime * system.playbackSpeed);
			}
		}

		System.Random Rng
		{
			get
			{
				if (rng == null) Reseed();
				return rng;
			}
		}

		void Reseed()
		{
			int seed = randomSeed != 0 ? unchecked((int)randomSeed) : Random.Range(1, int.MaxValue);
			rng = new System.Random(seed);
		}

		float Next01()
		{
			return (float)Rng.NextDouble();
		}

		// One step of the simulation: age and move the particles, then emit for the time passed.
		void Step(float dt)
		{
			if (dt <= 0f) return;
			Vector3 gravity = Physics.gravity * gravityModifier * dt;
			int alive = 0;
			for (int i = 0; i < particles.Count; i++)
			{
				Particle p = particles[i];
				p.remainingLifetime -= dt;
				if (p.remainingLifetime <= 0f) continue;
				p.velocity += gravity;
				p.position += p.velocity * dt;
				particles[alive++] = p;
			}
			particles.RemoveRange(alive, particles.Count - alive);

			if (!playing) return;
			float emitFrom = systemTime;
			systemTime += dt;
			float emitTo = loop ? systemTime : Math.Min(systemTime, duration);
			if (enableEmission && emissionRate > 0f && emitTo > emitFrom)
			{
				emitCarry += (emitTo - emitFrom) * emissionRate;
				int count = (int)(emitCarry + 1e-4f);   // the tolerance keeps float sums like 59.99999 whole
				emitCarry -= count;
				EmitFromSettings(count);
			}
			// A looping system starts its next cycle; a one-shot one ends when its particles are gone.
			if (loop && duration > 0f && systemTime >= duration) systemTime -= duration;
			if (!loop && systemTime >= duration && particles.Count == 0) playing = false;
		}

		void EmitFromSettings(int count)
		{
			Vector3 origin = simulationSpace == ParticleSystemSimulationSpace.World ? transform.position : Vector3.zero;
			Color32 color = startColor;
			for (int i = 0; i < count; i++)
			{
				Vector3 direction = RandomDirection();
				AddParticle(origin, direction * startSpeed, startLifetime, color);
			}
		}

		Vector3 RandomDirection()
		{
			// Uniform on the unit sphere.
			float z = Next01() * 2f - 1f;
			float angle = Next01() * 2f * (float)Math.PI;
			float r = (float)Math.Sqrt(Math.Max(0f, 1f - z * z));
			return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
		}

		void AddParticle(Vector3 position, Vector3 velocity, float lifetime, Color32 color)
		{
			if (particles.Count >= maxParticles) return;
			if (lifetime <= 0f) return;
			Particle p = new Particle();
			p.position = position;
			p.velocity = velocity;
			p.remainingLifetime = lifetime;
			p.startColor = color;
			p.randomSeed = (uint)Rng.Next();
			particles.Add(p);
		}

		public void Emit(int count)
		{
			EmitFromSettings(count);
		}

		public void Emit(Vector3 position, Vector3 velocity, float size, float lifetime, Color32 color)
		{
			// The size argument is ignored in this stub; Unity gives the emitted particle that
			// size.
			AddParticle(position, velocity, lifetime, color);
		}

		public int GetParticles(Particle[] output)
		{
			if (output == null) return 0;
			int count = Math.Min(output.Length, particles.Count);
			particles.CopyTo(0, output, 0, count);
			return count;
		}

		// Replaces the live particles with the first `size` of the array; dead ones are dropped.
		public void SetParticles(Particle[] input, int size)
		{
			particles.Clear();
			if (input == null) return;
			int count = Math.Min(Math.Min(size, input.Length), maxParticles);
			for (int i = 0; i < count; i++)
			{
				if (input[i].remainingLifetime > 0f) particles.Add(input[i]);
			}
		}

		List<ParticleSystem> Targets(bool withChildren)
		{
			List<ParticleSystem> list = new List<ParticleSystem>();
			list.Add(this);
			if (withChildren)
			{
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
				{
					if (!list.Contains(child)) list.Add(child);
				}
			}
			return list;
		}

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem s in Targets(withChildren))
			{
				if (!s.playing && !s.paused) s.Restart();
				s.playing = true;
				s.paused = false;
			}
		}

		void Restart()
		{
			systemTime = 0f;
			emitCarry = 0f;
			Reseed();
		}

		public void Clear() { Clear(true); }

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem s in Targets(withChildren))
			{
				s.particles.Clear();
			}
		}

		// Fast-forwards by t seconds (from the start when restart), then leaves the system paused.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (ParticleSystem s in Targets(withChildren))
			{
				if (restart)
				{
					s.particles.Clear();
					s.Restart();
				}
				s.playing = true;
				float left = t;
				const float step = 1f / 60f;
				while (left > 0f)
				{
					float dt = Math.Min(step, left);
					s.Step(dt);
					left -= dt;
				}
				s.paused = true;
			}
		}
	}
}
