/*
 * Switches a character between animated and physics ragdoll. Awake adds a RagdollPart to each
 * BodyPart. FixedUpdate snapshots each part's pose every step so BeginRagdoll can hand the
 * animated motion to the part bodies. BeginRagdoll detaches the root from collisions and gravity,
 * pins it to the hips, and weakens the joint drives. Once the hips have been still longer than
 * timeBeforeGetup, WakeUp stiffens the joints, EndRagdoll restores the root and snaps it to the
 * ground, and getUp plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Ragdoll : MonoComponent {
	
	public BodyPart hipsBodyPart;
	
	private float initialResistance;
	public float resistance = 10.0f;
	public float maxForce = 85.0f;
	
	public Move getUp;

	[HideInInspector]
	public bool isRagdoll;
	
	private ConfigurableJoint pin;
	
	private State state;
	
	[HideInInspector]
	public List<RagdollPart> parts = new List<RagdollPart>();
	
	private float timeStill = 0.0f;
	public float timeBeforeGetup = 1.0f;
	public float speedConsideredStill = 0.2f;
	
	private float originalMass;
	
	private Character character;
	private Biped biped;
	
	private bool didCollide = false;
	private bool isWakingUp = false;
	
	void Awake() {
		// Kept so joint drive can be scaled from the starting value.
		initialResistance = resistance;
		
		var bodyparts = GetComponentsInChildren<BodyPart>();
		
		foreach (var part in bodyparts) {
			var p = part.gameObject.AddComponent<RagdollPart>();
			p.ragdoll = this;
			parts.Add(p);
		}
		
		state = GetComponent<State>();
		character = GetComponent<Character>();
		biped = GetComponent<Biped>();
	}
	
	void FixedUpdate() {
		for (int p = 0; p < parts.Count; p++) {
			parts[p].UpdatePosition();
		}
		
		if (isRagdoll) {
			
			// Compares squared speeds. Still steps accumulate over the whole ragdoll, not only
			// consecutive ones; timeStill resets only outside ragdoll.
			if (hipsBodyPart.GetComponent<Rigidbody>().velocity.sqrMagnitude<speedConsideredStill*speedConsideredStill) {
				timeStill += Time.deltaTime;
			}
			
			// isWakingUp lets WakeUp start only once per ragdoll.
			if (!isWakingUp && timeStill>timeBeforeGetup) {
				isWakingUp = true;
				StartCoroutine(WakeUp());
			}
		} 
		else {
			timeStill = 0.0f;
		}
	}
	
	private IEnumerator WakeUp() {
		
		// Double stiffness for 0.45 s before switching back.
		biped.SetJointDrive(initialResistance*2.0f,maxForce);
		yield return new WaitForSeconds(0.45f);
		EndRagdoll();
		
		if (character && getUp) {
			character.StartCoroutine(character.DoMove(getUp,false));
		}
	}
	
	public void OnPartCollisionEnter(RagdollPart part, Collision col) {
		if (!didCollide) {
			OnFirstCollision();
		}
		didCollide = true;
	}
	
	private void OnFirstCollision() {
		// The string form lets EndRagdoll's StopCoroutine("WeakenRagdoll") stop it.
		StartCoroutine("WeakenRagdoll");
	}
	
	public void BeginRagdoll() {
		
		if (isRagdoll) {
			return;
		}
		
		character.CancelCurrentMove();
		
		isRagdoll = true;
		didCollide = false;
		isWakingUp = false;
		
		state.Add("Ragdoll");
		
		biped.CreateRagdoll(resistance,maxForce);
		
		// The root stops colliding and weighs 0.1 so the pin joint barely drags the hips.
		rigidbody.detectCollisions = false;
		originalMass = rigidbody.mass;
		rigidbody.mass = 0.1f;
		rigidbody.useGravity = false;
		
		var hips = hipsBodyPart.GetComponent<Rigidbody>();
		hips.constraints = RigidbodyConstraints.FreezePositionZ;
		
		pin = Physicsx.CreatePinJoint(rigidbody,hips,hips.transform.position);
		
		foreach (var part in parts) {
			
			if (part.rigidbody) {
				// Gives each part the velocity and spin it had in the animated pose.
				part.rigidbody.AddForce(part.GetVelocity(),ForceMode.VelocityChange);
				part.rigidbody.AddTorque(part.GetTorque(),ForceMode.Acceleration);
			}
		}
		
		StartCoroutine("WeakenRagdoll");
	}
	
	private IEnumerator WeakenRagdoll() {
		var elapsed = 1.0f;
		// The scale falls by deltaTime/0.5 per step, from 1 to 0.5, over about 0.25 s. With
		// resistance 10 the drive goes 10, 9.6, and so on down toward 5.
		while (elapsed>0.5f)  {
			biped.SetJointDrive(initialResistance*elapsed,maxForce);
			elapsed -= Time.deltaTime/0.5f;
			yield return Yielders.FixedUpdate;
		}
	}
	
	public void EndRagdoll(bool warpToGround=true) {
		
		if (!isRagdoll) {
			return;
		}
		
		StopCoroutine("WeakenRagdoll");
		isRagdoll = false;
		
		state.Remove("Ragdoll");
		
		rigidbody.mass = originalMass;
		rigidbody.useGravity = true;
		
		Destroy(pin);
		
		var biped = GetComponent<Biped>();
		biped.RemoveRagdoll();
		
		rigidbody.detectCollisions = true;
		
		if (warpToGround) {
			RaycastHit hit;
			// Casts 10 units down from 2 above, against the Ground layer only, and lands 0.2 above
			// the hit.
			if (Physics.Raycast(
				transform.position+Vector3.up*2.0f,
				Vector3.up*-1.0f,
				out hit,10.0f,
				Layers.CreateInclusiveMask(new int[] { Layers.Ground })
			)) {
				transform.position = hit.point + new Vector3(0.0f,0.2f,0.0f);
			}
		}
	}
}
