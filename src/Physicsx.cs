using UnityEngine;

/// <summary>
/// Physics helpers.
/// </summary>
public static class Physicsx
{
	/// <summary>
	/// Pins body to other at the world point anchor: a ConfigurableJoint on body's object with its
	/// linear motion locked and rotation left free. Destroy the joint to release the pin.
	/// </summary>
	public static ConfigurableJoint CreatePinJoint(Rigidbody body, Rigidbody other, Vector3 anchor)
	{
		ConfigurableJoint joint = body.gameObject.AddComponent<ConfigurableJoint>();
		joint.connectedBody = other;
		joint.anchor = body.transform.InverseTransformPoint(anchor);
		joint.xMotion = ConfigurableJointMotion.Locked;
		joint.yMotion = ConfigurableJointMotion.Locked;
		joint.zMotion = ConfigurableJointMotion.Locked;
		return joint;
	}
}
