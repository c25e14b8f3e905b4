/*
 * Links two characters in a grab: the grabber keeps a reference to the held Grapple, the held one
 * keeps a reference back, and collisions between their colliders are ignored while linked. Each
 * physics step, GrabCheck forces the matching grabbing or grabbed move and snaps the held
 * character to the grabber's grabPosition. Being hit makes a grabber release through StopGrabbing,
 * which calls StopGrabbed on the held one to clear its link and play the drop move. Grabber moves
 * with an opponentSyncMove are mirrored onto the held character.
 */
using UnityEngine;

public class Grapple : MonoComponent {

	public bool debug;

	[HideInInspector]
	public Grapple grabbing;
	
	[HideInInspector]
	public Grapple grabbedBy;

	public Move moveGrabbing;
	public Move moveGrabbed;
	public Move moveGrabbedDropped;

	public Transform grabPosition;

	[HideInInspector]
	public Character character;

	void Awake () {
		character = GetComponent<Character>();
	}

	/// <summary>
	/// Returns false and changes nothing when the opponent has no Grapple, is already grabbing or
	/// grabbed, or this one already holds someone.
	/// </summary>
	public bool GrabCharacter (Character opponent) {
		Grapple opponentGrapple = opponent.GetComponent<Grapple>();
		if (!opponentGrapple) {
			Debug.Log("Trying to grapple with a non-grappable opponent", opponent);
			return false;
		}

		// Can't grab so many!
		if (opponentGrapple.grabbedBy || opponentGrapple.grabbing) {
			return false;
		}

		// Already grabbing someone else
		if (grabbing) {
			return false;
		}


		// Grabbing someone who's ragdolling means they aren't ragdolling anymore
		Ragdoll opponentRagdoll = opponent.GetComponent<Ragdoll>();
		if (opponentRagdoll) {
			opponentRagdoll.EndRagdoll(false);
		}

		// StopGrabbing turns collision back on for this pair.
		Physics.IgnoreCollision(collider, opponentGrapple.collider);
		this.grabbing = opponentGrapple;
		opponentGrapple.grabbedBy = this;
		return true;

	}

	void OnHitBy (Move move) {
		if (grabbing) {
			StopGrabbing ();
		}
	}

	void OnDoMove (Move move) {
		if (move.opponentSyncMove && grabbing) {
			grabbing.character.DoMoveInterrupt(move.opponentSyncMove, false);
		}
	}

	public void StopGrabbing () {
		if (!grabbing) {
			return;
		}
		// Runs before grabbing is cleared, since both this call and the next line reach the
		// opponent through it.
		grabbing.StopGrabbed();
		Physics.IgnoreCollision(collider, grabbing.collider, false);
		if (character.currentMovePrefab == moveGrabbing) {
			character.CancelCurrentMove();
		}
		grabbing = null;
	}

	public void StopGrabbed () {
		if (character.currentMovePrefab == moveGrabbed) {
			character.CancelCurrentMove();
		}
		if (moveGrabbedDropped) {
			character.DoMoveInterrupt(moveGrabbedDropped, false);
		}
		grabbedBy = null;
	}

	void FixedUpdate () {
		GrabCheck();
	}

	public void GrabCheck () {
		// The move is issued only when the state differs, so a grab move already running isn't
		// restarted each step.
		if (grabbing && !character.state.Is("Grabbing")) {
			character.DoMoveInterrupt(moveGrabbing, false);
		}
		if (grabbedBy) {
			if (!character.state.Is("Grabbed")) {
				character.DoMoveInterrupt(moveGrabbed, false);
			}
			// Overwritten every FixedUpdate, so the held character cannot move away by itself.
			transform.position = grabbedBy.grabPosition.position;
			character.FaceDirection(grabbedBy.transform.position.x - transform.position.x);
		}
	}

	void Update () {
		if (debug) {
			// Debug shortcut: the G key grabs the first Enemy found.
			if (Input.GetKeyDown("g")) {
				Enemy enemy = FindObjectOfType(typeof(Enemy)) as Enemy;
				Character enemyCharacter = enemy.GetComponent< Character >();
				GrabCharacter(enemyCharacter);
			}
		}
	}

	void OnDrawGizmos () {
		if (grabPosition) {
			Gizmos.color = Colorx.purple;
			Gizmos.DrawWireSphere(grabPosition.position, .25f);
			Gizmos.DrawLine(transform.position, grabPosition.position);
			Gizmos.DrawRay(transform.position, grabPosition.position - transform.position);
		}
	}




}
