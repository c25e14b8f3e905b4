/*
 * While the player holds the "Blood Sucking" state, each frame moves particles out of every active
 * Blood-tagged particle system into this component's own streams, then pulls the stream particles
 * toward this object and counts those that arrive. Batches of caught particles turn into blood,
 * combo time, a GUI throb, a small health cost and a reaction burst. When the state ends, the
 * sound stops, the helper object is destroyed and the stream particles are scattered. isSucking
 * tracks the transition, so StartSuck and StopSuck run once per sucking session.
 */
using UnityEngine;

public class BloodVacuum : MonoComponent
{
	[InspectorNote("Reaction", "Emit X particles on each of these systems")]
	public bool noteReaction;
		public ParticleSystem[] systems;
		public ParticleSystem reaction;
		/// <summary>
		/// Number of caught particles that make up one scored point of blood.
		/// </summary>
		public int reactionCount = 10;
	[InspectorNote("Emission", "Values when blood becomes re-emitted as magnetized.")]
	public bool noteEmit;
		public float lifetimeMin = 0.25f;
		public float lifetimeMax = 0.5f;
		public float sizeMin = 0.2f;
		public float sizeMax = 0.4f;
	[InspectorNote("Magnet Forces", "Force tuning for magnet field around player")]
	public bool noteForces;
		public float forceConstant = 10.0f;
		public float forceInitial = 20.0f;
		public float forceLockIn = 40;	
		public ShurikenDampen dampen;
		public float dampenFree = 2;
		/// <summary>
		/// Dampen speed used while sucking; dampenFree is restored in every other frame.
		/// </summary>
		public float dampenSuck;

	/// <summary>
	/// Running tally of caught particles; the remainder below a full batch carries over between
	/// frames and sessions.
	/// </summary>
	private int caught;
	private bool isSucking;
	/// <summary>
	/// Helper object made in StartSuck and destroyed in StopSuck.
	/// </summary>
	private GameObject go;

void Update()
{
	if (MonoSingleton<CombatDirector>.use.player.character.state.Is("Blood Sucking"))
	{
		this.dampen.speed = this.dampenSuck;
		this.Emit();
		this.Suck();
	}
	else
	{
		if (this.isSucking)
		{
			this.StopSuck();
		}
		this.dampen.speed = this.dampenFree;
		this.isSucking = false;
	}
}

void Emit()
{
	Vector3 sourcePosition = this.transform.position;
	// Flattening z makes the attraction work in the XY plane only.
	sourcePosition.z = 0.0f;
	
	GameObject[] bloodObjects = GameObject.FindGameObjectsWithTag("Blood");
	foreach (GameObject go in bloodObjects)
	{
		if (!go) { continue; }
		if (!go.activeSelf) { continue; }

		ParticleSystem system = go.GetComponent<ParticleSystem>();
		if (!system) { continue; }
	
		// The buffer is sized to the current count, and GetParticles returns how many were
		// actually copied, which bounds the loop.
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[system.particleCount];
		int count = system.GetParticles(particles);
		for (int i = 0; i < count; i++)
		{
			// Each moved particle lands in a randomly chosen stream.
			ParticleSystem stream = this.systems[Random.Range(0, this.systems.Length)];
					
			Vector3 position = particles[i].position;
			position.z = 0.0f;

			// Sin of the index spreads the scale over 0.6 to 1.4, so particles differ in pull:
			// index 0 gives 1.0, index 1 about 1.34.
			float scale = 1.0f + Mathf.Sin(i)*0.4f;
			Vector3 forcePower = (sourcePosition - position) * Time.deltaTime * this.forceInitial * scale;
			Vector3 velocity = particles[i].velocity + forcePower;
			
			stream.Emit(position, velocity, Random.Range(this.sizeMin, this.sizeMax), Random.Range(this.lifetimeMin, this.lifetimeMax), particles[i].color);
				// A negative remaining lifetime makes the system drop the original once the array
				// is written back, so the particle is moved rather than duplicated.
				particles[i].lifetime = -1;
		}
		system.SetParticles(particles, count);
	}
}

void Suck()
{
	if (!this.isSucking)
	{
		this.StartSuck();
	}
	this.isSucking = true;
				
	Vector3 sourcePosition = this.transform.position;
	sourcePosition.z = 0.0f;
	
	foreach (ParticleSystem stream in this.systems)
	{
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[stream.particleCount];
		int count = stream.GetParticles(particles);
		for (int i = 0; i < count; i++)
		{
			Vector3 position = particles[i].position;
			position.z = 0.0f;
			
			float distance = Vector3.Distance(sourcePosition, position);
			// Particles within 0.15 units of the source are removed and counted as caught.
			if (distance < 0.15f)
			{
				particles[i].lifetime = -1;
				this.caught++;
			}
			else
			{
				// Adding back this frame's time keeps the particle from expiring while it is being
				// pulled in.
				particles[i].lifetime += Time.deltaTime;
				
				float scale = 1.0f + Mathf.Sin(i)*0.4f;
				Vector3 velocity = particles[i].velocity;
				velocity += (sourcePosition - particles[i].position) * Time.deltaTime * this.forceConstant * scale;

				Vector3 direction = (sourcePosition - particles[i].position).normalized * this.forceLockIn;
				// Distance is passed to Helpers.RemapRange with ranges 0.6 to 3.0 and 20 to 0;
				// that result times deltaTime is the Lerp fraction toward a forceLockIn-length
				// direction.
				float lockInWeight = Helpers.RemapRange(distance, 0.6f, 3.0f, 20.0f, 0.0f);
				velocity = Vector3.Lerp(velocity, direction, lockInWeight * Time.deltaTime);
				velocity.z = 0.0f;
				
				// Speed is passed through Helpers.VectorTruncate with a limit of 10 times this
				// particle's scale.
				velocity = Helpers.VectorTruncate(velocity, 10.0f * scale);
				particles[i].velocity = velocity;
			}
		}
		if (this.reaction)
		{
			int scored = 0;
			// Every batch strictly larger than reactionCount scores one point. With 10 per batch,
			// 25 caught gives 2 points and leaves 5, while 20 caught gives 1 point and leaves 10.
			while (this.caught > this.reactionCount)
			{
				scored += 1;
				this.caught -= this.reactionCount;
			}
			if (scored > 0)
			{
				CombatDirector.use.AddBlood(scored);
				this.reaction.Emit(scored);
				CombatScoreDirector.use.ComboAddTime(scored * 0.05f);
				CombatGUI.use.AddBloodThrob(scored * 0.01f);
				// Each scored point costs the player 0.006 health.
				CombatDirector.use.player.character.ChangeHealth(scored * -0.006f);
				AudioController.Play("Blood Splat", this.transform);
			}
		}
		stream.SetParticles(particles, count);
	}
}

void StartSuck()
{
	// The named helper object is what TimeDirector's "Blood Suck" trigger receives.
	this.go = new GameObject("__Blood Suck");
	TimeDirector.use.Trigger("Blood Suck", this.go);
	
	AudioController.Play("Blood Absorb", this.transform);
}

void StopSuck()
{
	AudioController.Stop("Blood Absorb");
	Destroy(this.go);
	
	foreach (ParticleSystem stream in this.systems)
	{
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[stream.particleCount];
		int count = stream.GetParticles(particles);
		for (int i = 0; i < count; i++)
		{
			Vector3 velocity = particles[i].velocity;
	 		// Each velocity is turned up to 10 degrees toward a random direction, and its length
	 		// may change by up to 3, which scatters the stream.
	 		velocity = Vector3.RotateTowards(velocity, Random.onUnitSphere, 10 * Mathf.Deg2Rad, 3);
	 		particles[i].velocity = velocity;
		}
		stream.SetParticles(particles, count);
	}
}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(this.transform.position, 0.4f);
	}
}
