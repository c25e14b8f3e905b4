/*
 * Snapshots its transform when Ragdoll calls UpdatePosition each step, so GetVelocity and
 * GetTorque can estimate motion since that snapshot. It forwards its collisions to the owning
 * Ragdoll.
 */
using UnityEngine;

public class RagdollPart : MonoComponent {

	public Vector3 lastPosition;
	public Quaternion lastRotation;
	
	[HideInInspector]
	public Ragdoll ragdoll;
	
	public void OnCollisionEnter(Collision col) {
		ragdoll.OnPartCollisionEnter(this,col);
	}
	
    public void UpdatePosition() {
        lastPosition = transform.position;
        lastRotation = transform.rotation;
	}
	
	public Vector3 GetVelocity() {
		var dist = transform.position - lastPosition;
		// Example: moving 0.1 since the snapshot with a 0.02 step gives 5 units per second.
		dist /= Time.fixedDeltaTime;
		return dist;
	}
	
	public Vector3 GetTorque() {
		// Rotation since the snapshot, relative to the snapshot's frame, in degrees.
		var rotationDelta = Quaternion.Inverse(lastRotation) * transform.rotation;
		var rot = rotationDelta.eulerAngles;
		
		// Wraps angles to ±180, so 350 becomes -10 and the smaller turn is used.
		if (rot.x>180.0f) {
			rot.x -= 360.0f;
		}
		if (rot.y>180.0f) {
			rot.y -= 360.0f;
		}
		if (rot.z>180.0f) {
			rot.z -= 360.0f;
		}
		
		return rot;
	}
}
