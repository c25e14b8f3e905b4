// Engine stand-in: Rigidbody. Holds velocity and pending forces; Physics.InternalStep integrates
// non-kinematic bodies each fixed step (see PhysicsStep.cs).
using System;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		public float maxAngularVelocity = 7f;

		// Runtime state: velocities, what AddForce/AddTorque gathered for the next step, pending moves.
		[NonSerialized] Vector3 linearVelocity;
		[NonSerialized] Vector3 spin;
		[NonSerialized] internal Vector3 pendingVelocity;
		[NonSerialized] internal Vector3 pendingSpin;
		[NonSerialized] internal bool hasMovePosition;
		[NonSerialized] internal Vector3 movePosition;
		[NonSerialized] internal bool hasMoveRotation;
		[NonSerialized] internal Quaternion moveRotation;
		[NonSerialized] internal bool registered;

		// Per-step scratch used by the simulation.
		[NonSerialized] internal Vector3 simPosition;
		[NonSerialized] internal Quaternion simRotation;
		[NonSerialized] internal Vector3 stepStart;
		[NonSerialized] internal Vector3 stepMove;
		[NonSerialized] internal int depth;
		[NonSerialized] internal bool writePose;
		[NonSerialized] internal bool follower;
		[NonSerialized] internal Joint holdJoint;
		[NonSerialized] internal int holdMark;
		[NonSerialized] internal Rigidbody group;

		public Vector3 velocity
		{
			get { return linearVelocity; }
			set { linearVelocity = Freeze(value); }
		}

		public Vector3 angularVelocity
		{
			get { return spin; }
			set { spin = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			pendingVelocity += VelocityChange(force, mode);
		}

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			// Torque goes through the same mass-based conversion as force, so Force and Impulse
			// divide by mass. Unity works out torque through the body's inertia tensor instead.
			pendingSpin += VelocityChange(torque, mode);
		}

		public void MovePosition(Vector3 position)
		{
			hasMovePosition = true;
			movePosition = position;
		}

		public void MoveRotation(Quaternion rot)
		{
			hasMoveRotation = true;
			moveRotation = rot;
		}

		internal void SetVelocity(Vector3 v) { linearVelocity = v; }

		internal void SetSpin(Vector3 w) { spin = w; }

		/// <summary>
		/// Empty in this stub, which has no sleeping bodies; Unity wakes a sleeping rigidbody.
		/// </summary>
		public void WakeUp() { }

		Vector3 VelocityChange(Vector3 value, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: return value * (dt / m);
				case ForceMode.Acceleration: return value * dt;
				case ForceMode.Impulse: return value / m;
				default: return value;
			}
		}

		// Zeroes the velocity along frozen position axes.
		internal Vector3 Freeze(Vector3 v)
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			return v;
		}

		internal Vector3 FreezeSpin(Vector3 w)
		{
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
			return w;
		}

		// Moved by the simulation (not kinematic, not held by a joint) and taking part in contacts.
		internal bool Dynamic { get { return !isKinematic && !follower; } }

		internal override void EngineEnable()
		{
			if (registered) return;
			registered = true;
			Physics.bodies.Add(this);
			Physics.bodyVersion++;
		}

		internal override void EngineDisable()
		{
			if (!registered) return;
			registered = false;
			Physics.bodies.Remove(this);
			Physics.bodyVersion++;
		}
	}
}
