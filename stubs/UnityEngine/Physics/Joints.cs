// Engine stand-in: joints. They hold their settings (limits, drives, springs); the one thing simulated
// is a hold: a FixedJoint, or a ConfigurableJoint with x, y and z motion Locked, keeps its anchor
// point where it was relative to connectedBody (or to the world when none) when the joint first took
// part in a step; the body's rotation follows too when all angular motions are Locked (FixedJoint:
// always). Held bodies move with their holder as one compound body in contacts.
using System;

namespace UnityEngine
{
	public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

	public enum RotationDriveMode { XYAndZ = 0, Slerp = 1 }

	public enum JointProjectionMode { None = 0, PositionAndRotation = 1, PositionOnly = 2 }

	[Flags]
	public enum JointDriveMode { None = 0, Position = 1, Velocity = 2, PositionAndVelocity = 3 }

	[Serializable]
	public struct JointDrive
	{
		public float positionSpring;
		public float positionDamper;
		public float maximumForce;
		public JointDriveMode mode;
	}

	[Serializable]
	public struct SoftJointLimit
	{
		public float limit;
		public float spring;
		public float damper;
		public float bounciness;
		public float contactDistance;
	}

	[Serializable]
	public struct SoftJointLimitSpring
	{
		public float spring;
		public float damper;
	}

	[Serializable]
	public struct JointSpring
	{
		public float spring;
		public float damper;
		public float targetPosition;
	}

	[Serializable]
	public struct JointMotor
	{
		public float targetVelocity;
		public float force;
		public bool freeSpin;
	}

	[Serializable]
	public struct JointLimits
	{
		public float min;
		public float max;
		public float bounciness;
		public float bounceMinVelocity;
		public float contactDistance;
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor = Vector3.zero;
		public Vector3 connectedAnchor = Vector3.zero;
		public Vector3 axis = Vector3.right;
		public bool autoConfigureConnectedAnchor = true;
		public float breakForce = float.PositiveInfinity;
		public float breakTorque = float.PositiveInfinity;
		public bool enableCollision;
		public bool enablePreprocessing = true;
		public float massScale = 1f;
		public float connectedMassScale = 1f;

		[NonSerialized] internal bool registered;
		[NonSerialized] internal bool holdCaptured;
		[NonSerialized] internal Rigidbody holdLeader;
		[NonSerialized] internal Vector3 holdPoint;
		[NonSerialized] internal Vector3 holdAnchor;
		[NonSerialized] internal Quaternion holdRotation;

		public Vector3 currentForce { get { return Vector3.zero; } }
		public Vector3 currentTorque { get { return Vector3.zero; } }

		internal virtual bool Holds { get { return false; } }
		internal virtual bool HoldsRotation { get { return false; } }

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

	public class FixedJoint : Joint
	{
		internal override bool Holds { get { return true; } }
		internal override bool HoldsRotation { get { return true; } }
	}

	public class ConfigurableJoint : Joint
	{
		public Vector3 secondaryAxis = Vector3.up;
		public ConfigurableJointMotion xMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion yMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion zMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularXMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularYMotion = ConfigurableJointMotion.Free;
		public ConfigurableJointMotion angularZMotion = ConfigurableJointMotion.Free;
		public SoftJointLimit linearLimit;
		public SoftJointLimitSpring linearLimitSpring;
		public SoftJointLimit lowAngularXLimit;
		public SoftJointLimit highAngularXLimit;
		public SoftJointLimit angularYLimit;
		public SoftJointLimit angularZLimit;
		public SoftJointLimitSpring angularXLimitSpring;
		public SoftJointLimitSpring angularYZLimitSpring;
		public Vector3 targetPosition = Vector3.zero;
		public Vector3 targetVelocity = Vector3.zero;
		public JointDrive xDrive;
		public JointDrive yDrive;
		public JointDrive zDrive;
		public Quaternion targetRotation = Quaternion.identity;
		public Vector3 targetAngularVelocity = Vector3.zero;
		public RotationDriveMode rotationDriveMode = RotationDriveMode.XYAndZ;
		public JointDrive angularXDrive;
		public JointDrive angularYZDrive;
		public JointDrive slerpDrive;
		public JointProjectionMode projectionMode = JointProjectionMode.None;
		public float projectionDistance = 0.1f;
		public float projectionAngle = 180f;
		public bool configuredInWorldSpace;
		public bool swapBodies;

		internal override bool Holds
		{
			get
			{
				return xMotion == ConfigurableJointMotion.Locked && yMotion == ConfigurableJointMotion.Locked
					&& zMotion == ConfigurableJointMotion.Locked;
			}
		}

		internal override bool HoldsRotation
		{
			get
			{
				return angularXMotion == ConfigurableJointMotion.Locked && angularYMotion == ConfigurableJointMotion.Locked
					&& angularZMotion == ConfigurableJointMotion.Locked;
			}
		}
	}

	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis = Vector3.up;
		public SoftJointLimitSpring twistLimitSpring;
		public SoftJointLimitSpring swingLimitSpring;
		public SoftJointLimit lowTwistLimit;
		public SoftJointLimit highTwistLimit;
		public SoftJointLimit swing1Limit;
		public SoftJointLimit swing2Limit;
		public bool enableProjection;
		public float projectionDistance = 0.1f;
		public float projectionAngle = 180f;
	}

	public class SpringJoint : Joint
	{
		public float spring = 10f;
		public float damper = 0.2f;
		public float minDistance;
		public float maxDistance;
		public float tolerance = 0.025f;
	}

	public class HingeJoint : Joint
	{
		public bool useSpring;
		public JointSpring spring;
		public bool useMotor;
		public JointMotor motor;
		public bool useLimits;
		public JointLimits limits;

		public float angle { get { return 0f; } }
		public float velocity { get { return 0f; } }
	}
}
