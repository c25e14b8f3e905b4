using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the ragdoll over the character's BodyPart bones: a body (and a sphere, if the bone has no
/// collider) on each bone, a joint to the nearest body part above it, and the animation switched
/// off while it lasts.
/// </summary>
public class Biped : MonoComponent
{
	private List<ConfigurableJoint> joints = new List<ConfigurableJoint>();
	private List<Rigidbody> bodiesAdded = new List<Rigidbody>();
	private List<Rigidbody> bodiesKept = new List<Rigidbody>();
	private List<Collider> collidersAdded = new List<Collider>();
	private List<Animation> animationsStopped = new List<Animation>();
	private Dictionary<Transform, Vector3> posePosition = new Dictionary<Transform, Vector3>();
	private Dictionary<Transform, Quaternion> poseRotation = new Dictionary<Transform, Quaternion>();

	/// <summary>
	/// The joints hold the pose the bones have now; resistance is the spring toward it and maxForce
	/// its limit.
	/// </summary>
	public void CreateRagdoll(float resistance, float maxForce)
	{
		this.RemoveRagdoll();

		foreach (Animation a in this.GetComponentsInChildren<Animation>())
		{
			if (a.enabled)
			{
				a.enabled = false;
				this.animationsStopped.Add(a);
			}
		}

		BodyPart[] parts = this.GetComponentsInChildren<BodyPart>();
		foreach (BodyPart part in parts)
		{
			this.posePosition[part.transform] = part.transform.localPosition;
			this.poseRotation[part.transform] = part.transform.localRotation;

			Rigidbody body = part.GetComponent<Rigidbody>();
			if (body)
			{
				this.bodiesKept.Add(body);
			}
			else
			{
				body = part.gameObject.AddComponent<Rigidbody>();
				this.bodiesAdded.Add(body);
			}
			if (!part.GetComponent<Collider>())
			{
				SphereCollider sphere = part.gameObject.AddComponent<SphereCollider>();
				sphere.radius = part.radius;
				this.collidersAdded.Add(sphere);
			}
			body.mass = part.mass;
			body.isKinematic = false;
			body.useGravity = true;
			body.velocity = Vector3.zero;
		}

		// Bodies first, then joints, so every part above already has its body.
		foreach (BodyPart part in parts)
		{
			BodyPart above = this.GetPartAbove(part);
			if (!above)
				continue;

			ConfigurableJoint joint = part.gameObject.AddComponent<ConfigurableJoint>();
			joint.connectedBody = above.GetComponent<Rigidbody>();
			joint.xMotion = ConfigurableJointMotion.Locked;
			joint.yMotion = ConfigurableJointMotion.Locked;
			joint.zMotion = ConfigurableJointMotion.Locked;
			joint.rotationDriveMode = RotationDriveMode.Slerp;
			this.joints.Add(joint);
		}

		this.SetJointDrive(resistance, maxForce);
	}

	public void SetJointDrive(float resistance, float maxForce)
	{
		JointDrive drive = new JointDrive();
		drive.positionSpring = resistance;
		drive.positionDamper = resistance * 0.1f;
		drive.maximumForce = maxForce;

		foreach (ConfigurableJoint joint in this.joints)
		{
			if (joint)
				joint.slerpDrive = drive;
		}
	}

	/// <summary>
	/// Takes the joints and added bodies away, puts the bones back in the pose they had and gives
	/// them back to the animation.
	/// </summary>
	public void RemoveRagdoll()
	{
		foreach (ConfigurableJoint joint in this.joints)
		{
			if (joint)
				Destroy(joint);
		}
		// Still until they go at the end of the frame, so the pose put back below holds.
		foreach (Rigidbody body in this.bodiesAdded)
		{
			if (body)
			{
				body.isKinematic = true;
				Destroy(body);
			}
		}
		foreach (Collider added in this.collidersAdded)
		{
			if (added)
				Destroy(added);
		}
		foreach (Rigidbody body in this.bodiesKept)
		{
			if (body)
			{
				body.velocity = Vector3.zero;
				body.isKinematic = true;
			}
		}
		foreach (KeyValuePair<Transform, Vector3> pose in this.posePosition)
		{
			if (pose.Key)
			{
				pose.Key.localPosition = pose.Value;
				pose.Key.localRotation = this.poseRotation[pose.Key];
			}
		}
		foreach (Animation a in this.animationsStopped)
		{
			if (a)
				a.enabled = true;
		}

		this.joints.Clear();
		this.bodiesAdded.Clear();
		this.bodiesKept.Clear();
		this.collidersAdded.Clear();
		this.animationsStopped.Clear();
		this.posePosition.Clear();
		this.poseRotation.Clear();
	}

	private BodyPart GetPartAbove(BodyPart part)
	{
		for (Transform t = part.transform.parent; t && t != this.transform; t = t.parent)
		{
			BodyPart above = t.GetComponent<BodyPart>();
			if (above)
				return above;
		}
		return null;
	}
}
