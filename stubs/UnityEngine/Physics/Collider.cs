// Engine stand-in: Collider, the base of the box, sphere, capsule and mesh colliders. Every shape is
// treated as an axis-aligned world box: the shape's local box, carried through the object's transform.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public PhysicMaterial sharedMaterial;

		// Runtime: live (active scene object), a stable id for pair bookkeeping, this step's world box.
		[NonSerialized] internal bool registered;
		[NonSerialized] int physicsId;
		[NonSerialized] bool boxValid;
		[NonSerialized] Transform[] keyChain;
		[NonSerialized] Vector3[] keyPosition, keyScale;
		[NonSerialized] Quaternion[] keyRotation;
		[NonSerialized] Vector3 keyCenter, keySize, boxMin, boxMax;
		[NonSerialized] Rigidbody cachedBody;
		[NonSerialized] int bodyVersion = -1;

		static int nextId;

		// Unity hands out a per-collider copy; here the material is shared, and a default one is made
		// when none is set so that reading it never gives null.
		public PhysicMaterial material
		{
			get
			{
				if (sharedMaterial == null) sharedMaterial = new PhysicMaterial("Default (Instance)");
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		// The shape's box in its own (local) space.
		internal virtual void GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.one;
		}

		// The local box carried through the transform (rotation and lossy scale), as a world AABB. The
		// result is kept until the shape or a local pose along the parent chain changes.
		internal void GetWorldBox(out Vector3 min, out Vector3 max)
		{
			Vector3 center, size;
			GetLocalBox(out center, out size);
			if (boxValid && center.Equals(keyCenter) && size.Equals(keySize) && ChainUnchanged())
			{
				min = boxMin;
				max = boxMax;
				return;
			}
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 e = size * 0.5f;
			Vector3 c = new Vector3(
				m.m00 * center.x + m.m01 * center.y + m.m02 * center.z + m.m03,
				m.m10 * center.x + m.m11 * center.y + m.m12 * center.z + m.m13,
				m.m20 * center.x + m.m21 * center.y + m.m22 * center.z + m.m23);
			Vector3 we = new Vector3(
				Mathf.Abs(m.m00) * e.x + Mathf.Abs(m.m01) * e.y + Mathf.Abs(m.m02) * e.z,
				Mathf.Abs(m.m10) * e.x + Mathf.Abs(m.m11) * e.y + Mathf.Abs(m.m12) * e.z,
				Mathf.Abs(m.m20) * e.x + Mathf.Abs(m.m21) * e.y + Mathf.Abs(m.m22) * e.z);
			min = c - we;
			max = c + we;
			StoreKey(center, size, min, max);
		}

		bool ChainUnchanged()
		{
			int i = 0;
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent, i++)
			{
				if (i >= keyChain.Length || !ReferenceEquals(keyChain[i], t)) return false;
				if (!t.localPosition.Equals(keyPosition[i]) || !t.localRotation.Equals(keyRotation[i]) || !t.localScale.Equals(keyScale[i])) return false;
			}
			return i == keyChain.Length;
		}

		void StoreKey(Vector3 center, Vector3 size, Vector3 min, Vector3 max)
		{
			int depth = 0;
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent) depth++;
			if (keyChain == null || keyChain.Length != depth)
			{
				keyChain = new Transform[depth];
				keyPosition = new Vector3[depth];
				keyRotation = new Quaternion[depth];
				keyScale = new Vector3[depth];
			}
			int i = 0;
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent, i++)
			{
				keyChain[i] = t;
				keyPosition[i] = t.localPosition;
				keyRotation[i] = t.localRotation;
				keyScale[i] = t.localScale;
			}
			keyCenter = center;
			keySize = size;
			boxMin = min;
			boxMax = max;
			boxValid = true;
			bodyVersion = -1;
		}

		// The attached live Rigidbody, kept until the parent chain or the set of live bodies changes
		// (call after GetWorldBox).
		internal Rigidbody LiveBody()
		{
			if (bodyVersion == Physics.bodyVersion) return cachedBody;
			cachedBody = null;
			for (Transform t = transform; !ReferenceEquals(t, null); t = t.parent)
			{
				Rigidbody body = t.GetComponent<Rigidbody>();
				if (body != null)
				{
					if (body.registered) cachedBody = body;
					break;
				}
			}
			bodyVersion = Physics.bodyVersion;
			return cachedBody;
		}

		internal int PhysicsId
		{
			get
			{
				if (physicsId == 0) physicsId = ++nextId;
				return physicsId;
			}
		}

		internal bool Active { get { return registered; } }

		internal override void EngineEnable()
		{
			if (registered) return;
			registered = true;
			Physics.colliders.Add(this);
		}

		internal override void EngineDisable()
		{
			if (!registered) return;
			registered = false;
			Physics.colliders.Remove(this);
		}
	}
}
