// Engine stand-in: joints. They hold their settings; the one thing simulated is a hold: a
// ConfigurableJoint with x, y and z motion Locked keeps its anchor point where it was relative to
// connectedBody (or to the world when none) when the joint first took part in a step. Held bodies move
// with their holder as one compound body in contacts.
using System;

namespace UnityEngine
{
	public enum ConfigurableJointMotion { Locked = 0, Free = 2 }

	public enum RotationDriveMode { XYAndZ = 0, Slerp = 1 }

	[Serializable]
	public struct JointDrive
	{
		public float positionSpring;
		public float positionDamper;
		public float maximumForce;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor = Vector3.zero;

		[NonSerialized] internal bool registered;
		[NonSerialized] internal bool holdCaptured;
		[NonSerialized] internal Rigidbody holdLeader;
		[NonSerialized] internal Vector3 holdPoint;
		[NonSerialized] internal Vector3 holdAnchor;

		internal virtual bool Holds { get { return false; } }

		internal override void EngineEnable()
		{
			if (registered) return;
			registered = true;
			holdCaptured = false;
			Physics.joints.Add(this);
		}

		internal override void EngineDisable()
		{
			if (!registered) return;
			registered = false;
			Physics.joints.Remove(this);
		}
	}

	public class ConfigurableJoint : Joint
	{
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public RotationDriveMode rotationDriveMode = RotationDriveMode.XYAndZ;
		public JointDrive slerpDrive;

		internal override bool Holds
		{
			get
			{
				return xMotion == ConfigurableJointMotion.Locked && yMotion == ConfigurableJointMotion.Locked
					&& zMotion == ConfigurableJointMotion.Locked;
			}
		}
	}
}
