/*
 * Drives a spawned particle effect for a ReactionEnergy so it can be scrubbed to any time. The
 * constructor instantiates the energy's prefab, links the two objects both ways, seeds it, and
 * caches its animations, Shuriken systems and legacy emitters. Update rebuilds the whole effect
 * from time zero at the requested time, so seeking works forwards and backwards.
 * PushEnergyIntoGrid reads the live particles and adds energy to the cells under them.
 */
using UnityEngine;

public class ReactionEnergyController
{
	Animation[] animations;
	ParticleSystem[] systems;
	ParticleEmitter[] emitters;
	public ReactionEnergy energy;
	ParticleSystem instance;
	float additionalDelay;
	
	public ReactionEnergyController( ReactionEnergy energy, float hueShift = 0f )
	{
		this.energy = energy;
		// The back-reference lets the energy reach its controller; the cleanup component below
		// holds one as well.
		energy.controller = this;
		instance = Object.Instantiate( energy.prefabParticleSystem, energy.transform.position, energy.transform.rotation ) as ParticleSystem;
		instance.gameObject.name = "___ENERGY_" + instance.gameObject.name;
		// A fixed seed makes each re-simulation produce the same particles.
		instance.randomSeed = (uint) energy.randomSeed;
		instance.gameObject.SetHideFlagsHierarchy( HideFlags.NotEditable );
		var cleanup = instance.gameObject.AddComponent<EditorReactionCleanup>();
		cleanup.controller = this;
		
		animations = instance.GetComponentsInChildren<Animation>();
		systems = instance.GetComponentsInChildren<ParticleSystem>();
		emitters = instance.GetComponentsInChildren<ParticleEmitter>();
		
		if ( hueShift != 0 )
		{
			foreach ( var system in systems )
			{
				var hsb = new HSBColor( system.startColor );
                hsb.h += hueShift;
                while (hsb.h > 1 ) hsb.h--;
                system.startColor = hsb.ToColor();
			}
		}
	}
	
	public void PushEnergyIntoGrid()
	{
		var particles = new ParticleSystem.Particle[instance.particleCount];
		instance.GetParticles( particles );
		// Each particle adds the full amount to the cell under it, so two particles in one cell
		// add it twice; particles off the grid are ignored.
		foreach ( var p in particles )
		{
			var cell = Grid.use.WorldToCell( p.position );
			if (cell != null)
			{
				cell.energy.Add(energy.type, energy.amount);
				cell.modified = true;
			}
			Debug.DrawRay( p.position, Vector3.up * 1.5f );
		}
	}
	
	public void SeekToTick( int tick )
	{
		// One tick is 0.1 seconds, so tick 25 seeks to 2.5 s.
		Update (tick * 0.1f);
	}
	
	public void Update( float time )
	{
		if (instance == false) return;
		
		// Negative time hides every child so nothing shows before the effect starts.
		if ( time < 0 )
		{
			foreach ( Transform child in instance.transform )
				child.gameObject.SetActive(false);
			return;
		}
		else
		{
			foreach ( Transform child in instance.transform )
				child.gameObject.SetActive(true);
		}
		
		UpdateMeshAnimations( time-additionalDelay );
		UpdateShurikenParticles( time-additionalDelay );
		UpdateLegacyParticles( time-additionalDelay );
	}
	
	void UpdateMeshAnimations( float time )
	{
		foreach (var a in animations)
		{
			// Each animated object shows only while the time is inside its clip's length; every
			// state is set to that time and sampled to pose it there.
			a.gameObject.SetActive( time > 0 && time < a.clip.length );
			a.Play();
			foreach (AnimationState state in a)
			{
				state.time = time;
			}
			a.Sample();
		}
	}
	
	void UpdateShurikenParticles( float time )
	{
		foreach (var p in systems)
		{
			// Clearing first and simulating with restart makes the result depend only on the time,
			// not on earlier calls.
			p.Clear ();
			if ( time > 0 )
			{
				p.Play();
				p.Simulate( time, true, true );
			}
		}
	}
	
	void UpdateLegacyParticles( float time )
	{
		foreach (var e in emitters)
		{
			// Legacy emitters are cleared and re-simulated the same way as the Shuriken systems.
			e.ClearParticles();
			if ( time > 0 )
			{
				e.Simulate(time);
			}
		}
	}
	
	public void Destroy()
	{
		// DestroyImmediate removes the effect at once rather than at the end of the frame.
		if ( instance )
			Object.DestroyImmediate( instance.gameObject );
	}
}
