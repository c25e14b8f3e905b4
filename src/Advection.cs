/*
 * Each frame, copies every particle out of the assigned ParticleSystem and splits the index range
 * into contiguous slices, one new thread per slice, then writes the array back. Each thread blends
 * a particle's velocity toward each later-indexed particle whose XY distance lies strictly inside
 * forceDistanceRange, by a fraction deltaTime*g per match. Update waits on every thread before
 * SetParticles, so workers touch the shared array only during that window.
 */
using UnityEngine;
using System.Threading;

public class Advection : MonoBehaviour {
	public ParticleSystem system;
	public float g = 0.8f;

	private float deltaTime;
	private ParticleSystem.Particle[] particles;
	public int numberOfThreads=8;

	private Thread[] threads;
	public Vector2 forceDistanceRange = new Vector2(0f, 0.12f);


	// Use this for initialization
	private void Start () {
		threads = new System.Threading.Thread[numberOfThreads];
	}

	// Update is called once per frame
	private void Update () {

		deltaTime = Time.deltaTime;


		int particleCount = system.particleCount;

		particles = new ParticleSystem.Particle[particleCount];
		system.GetParticles(particles);

		// With 100 particles and 8 threads, stepLength is 12. Threads 0 to 6 take 12 indices each,
		// and the last thread takes 84..99, absorbing the remainder.
		int stepLength = Mathf.FloorToInt(particleCount / (float)numberOfThreads);

		for(int i=0;i<numberOfThreads;i++) {
			int rangeBegin = (i+0)*stepLength;
			int rangeEnd = (i==numberOfThreads-1)?particleCount:(i+1)*stepLength;
			
			threads[i] = new Thread(new ParameterizedThreadStart(UpdateParticles));
			threads[i].Start(new ParticleSimulatorThreadInfo(rangeBegin, rangeEnd));
		}
		
		for(int i=0; i<numberOfThreads; i++)
		{
			threads[i].Join();
		}

		system.SetParticles(particles, particles.Length);
	}
	
	public void UpdateParticles(object obj) {
		ParticleSimulatorThreadInfo info=obj as ParticleSimulatorThreadInfo;
		int rangeBegin = info.rangeBegin;
		int rangeEnd = info.rangeEnd;

		for(int i=rangeBegin;i<rangeEnd;i++) {
			for(int j=i+1;j<particles.Length;j++) {
				ParticleSystem.Particle particle = particles[i];
				ParticleSystem.Particle neighbour = particles[j];
				
				// The Vector2 casts drop Z, so only the XY separation is compared against the
				// range.
				float distance = ((Vector2)particle.position-(Vector2)neighbour.position).magnitude;
				
				if ((distance > forceDistanceRange.x) && (distance < forceDistanceRange.y)) {
					particle.velocity = Vector3.Lerp(particle.velocity, neighbour.velocity, deltaTime*g);
					particles[i] = particle;
				}
			}

		}
	}

	private class ParticleSimulatorThreadInfo {
		public int rangeBegin;
		public int rangeEnd;
		public ParticleSimulatorThreadInfo(int rangeBegin, int rangeEnd) {
			this.rangeBegin = rangeBegin;
			this.rangeEnd = rangeEnd;
		}
	}
}
