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
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool detectCollisions = true;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
		public RigidbodyInterpolation interpolation = RigidbodyInterpolation.None;
		public CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Discrete;
		public float maxAngularVelocity = 7f;
		public Vector3 centerOfMass = Vector3.zero;

		// Runtime state: velocities, what AddForce/AddTorque gathered for the next step, pending moves.
		[NonSerialized] Vector3 linearVelocity;
		[NonSerialized] Vector3 spin;
		[NonSerialized] internal Vector3 pendingVelocity;
		[NonSerialized] internal Vector3 pendingSpin;
		[NonSerialized] internal bool hasMovePosition;
		[NonSerialized] internal Vector3 movePosition;
		[NonSerialized] internal bool hasMoveRotation;
		[NonSerialized] internal Quaternion moveRotation;
		[NonSerialized] internal bool sleeping;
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
			set { linearVelocity = Freeze(value); sleeping = false; }
		}

		public Vector3 angularVelocity
		{
			get { return spin; }
			set { spin = value; sleeping = false; }
		}

		public bool freezeRotation
		{
			get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
			set
			{
				if (value) constraints |= RigidbodyConstraints.FreezeRotation;
				else constraints &= ~RigidbodyConstraints.FreezeRotation;
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		// Forces land at the next step, as in the engine: reading velocity right after AddForce gives
		// the old value.
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			pendingVelocity += VelocityChange(force, mode);
			sleeping = false;
		}

		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }

		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }

		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }

		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }

		// Torque: mass stands in for the inertia.
		public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (isKinematic) return;
			pendingSpin += VelocityChange(torque, mode);
			sleeping = false;
		}

		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z), ForceMode.Force); }

		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

		// A push away from the centre that falls off linearly to nothing at the radius.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 center = transform.position;
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			Vector3 away = center - from;
			float distance = away.magnitude;
			if (explosionRadius > 0f && (center - explosionPosition).magnitude > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - Mathf.Clamp01(distance / explosionRadius) : 1f;
			Vector3 direction = distance > 0.0001f ? away / distance : Vector3.up;
			AddForce(direction * (explosionForce * falloff), mode);
		}

		public void MovePosition(Vector3 position)
		{
			hasMovePosition = true;
			movePosition = position;
			sleeping = false;
		}

		public void MoveRotation(Quaternion rot)
		{
			hasMoveRotation = true;
			moveRotation = rot;
			sleeping = false;
		}

		public Vector3 GetPointVelocity(Vector3 worldPoint)
		{
			Vector3 r = worldPoint - transform.position;
			return linearVelocity + Vector3.Cross(spin, r);
		}

		internal void SetVelocity(Vector3 v) { linearVelocity = v; }

		internal void SetSpin(Vector3 w) { spin = w; }

		public void WakeUp() { sleeping = false; }

		public void Sleep() { sleeping = true; linearVelocity = Vector3.zero; spin = Vector3.zero; }

		public bool IsSleeping() { return sleeping; }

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
