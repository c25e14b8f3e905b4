// Engine stand-in: Physics settings, the layer collision matrix, ignored collider pairs, and the
// queries (raycasts, sphere casts, overlap checks) against the colliders' world boxes. The fixed-step
// simulation is in PhysicsStep.cs.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static float defaultContactOffset = 0.01f;
		public static bool queriesHitTriggers = true;

		// Live components (scene objects, active), kept by their EngineEnable/EngineDisable hooks.
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Joint> joints = new List<Joint>();
		internal static int bodyVersion;

		// ignoredLayers[a] has bit b set when layers a and b do not collide.
		static readonly int[] ignoredLayers = new int[32];
		static readonly HashSet<long> ignoredPairs = new HashSet<long>();

		public static void IgnoreLayerCollision(int layer1, int layer2) { IgnoreLayerCollision(layer1, layer2, true); }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (layer1 < 0 || layer1 > 31 || layer2 < 0 || layer2 > 31) return;
			if (ignore)
			{
				ignoredLayers[layer1] |= 1 << layer2;
				ignoredLayers[layer2] |= 1 << layer1;
			}
			else
			{
				ignoredLayers[layer1] &= ~(1 << layer2);
				ignoredLayers[layer2] &= ~(1 << layer1);
			}
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			long key = PairKey(collider1, collider2);
			if (ignore) ignoredPairs.Add(key);
			else ignoredPairs.Remove(key);
		}

		internal static long PairKey(Collider a, Collider b)
		{
			long x = a.PhysicsId, y = b.PhysicsId;
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		internal static bool Ignored(Collider a, Collider b, int layerA, int layerB)
		{
			if ((ignoredLayers[layerA & 31] & (1 << (layerB & 31))) != 0) return true;
			return ignoredPairs.Count > 0 && ignoredPairs.Contains(PairKey(a, b));
		}

		// Called by the host's Engine.Reset: forget every setting and live list.
		internal static void InternalReset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
			for (int i = 0; i < 32; i++) ignoredLayers[i] = 0;
			ignoredPairs.Clear();
			colliders.Clear();
			bodies.Clear();
			joints.Clear();
			ResetStep();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
		}

		// Colliders the sphere already overlaps at the start are included with distance 0.
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			return CastAll(origin, direction, radius, maxDistance, layerMask, queryTriggerInteraction, true);
		}

		// The capsule is taken as the box around it.
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
		{
			Vector3 r = Vector3.one * radius;
			return OverlapBoxList(Vector3.Min(start, end) - r, Vector3.Max(start, end) + r, layerMask, queryTriggerInteraction, true).Count > 0;
		}

		// ---- Shared query code ----

		static bool Queryable(Collider c, int layerMask, QueryTriggerInteraction qti)
		{
			if (!c.Active) return false;
			if (c.isTrigger)
			{
				if (qti == QueryTriggerInteraction.Ignore) return false;
				if (qti == QueryTriggerInteraction.UseGlobal && !queriesHitTriggers) return false;
			}
			return (layerMask & (1 << (c.gameObject.layer & 31))) != 0;
		}

		/// <summary>
		/// The nearest hit wins. Each collider is taken as its world box grown by the radius on
		/// every side, so a sphere cast sweeps a box with square corners, not a true sphere as in
		/// Unity.
		/// </summary>
		static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction qti)
		{
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length < 1e-6f) return false;
			Vector3 dir = direction / length;
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in colliders)
			{
				if (!Queryable(c, layerMask, qti)) continue;
				Vector3 min, max;
				c.GetWorldBox(out min, out max);
				Vector3 r = Vector3.one * radius;
				float distance;
				if (!RayBox(origin, dir, min - r, max + r, out distance)) continue;
				if (distance > best) continue;
				Vector3 at = origin + dir * distance;
				best = distance;
				found = true;
				hitInfo = MakeHit(c, Vector3.Min(Vector3.Max(at, min), max));
			}
			return found;
		}

		static RaycastHit[] CastAll(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool includeStartOverlaps)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			float length = direction.magnitude;
			if (length < 1e-6f) return hits.ToArray();
			Vector3 dir = direction / length;
			foreach (Collider c in colliders)
			{
				if (!Queryable(c, layerMask, qti)) continue;
				Vector3 min, max;
				c.GetWorldBox(out min, out max);
				Vector3 r = Vector3.one * radius;
				if (includeStartOverlaps && Inside(origin, min - r, max + r))
				{
					hits.Add(MakeHit(c, Vector3.zero));
					continue;
				}
				float distance;
				if (!RayBox(origin, dir, min - r, max + r, out distance) || distance > maxDistance) continue;
				Vector3 at = origin + dir * distance;
				hits.Add(MakeHit(c, Vector3.Min(Vector3.Max(at, min), max)));
			}
			return hits.ToArray();
		}

		static List<Collider> OverlapBoxList(Vector3 qmin, Vector3 qmax, int layerMask, QueryTriggerInteraction qti, bool firstOnly)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in colliders)
			{
				if (!Queryable(c, layerMask, qti)) continue;
				Vector3 min, max;
				c.GetWorldBox(out min, out max);
				if (min.x > qmax.x || max.x < qmin.x || min.y > qmax.y || max.y < qmin.y || min.z > qmax.z || max.z < qmin.z) continue;
				found.Add(c);
				if (firstOnly) break;
			}
			return found;
		}

		static bool Inside(Vector3 p, Vector3 min, Vector3 max)
		{
			return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
		}

		// Slab test of a ray (unit direction) against a box. A ray that starts inside the box does not
		// hit it, as in the engine.
		static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance)
		{
			distance = 0f;
			if (Inside(origin, min, max)) return false;
			float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
			int enterAxis = -1;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
				float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Mathf.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi) return false;
					continue;
				}
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tEnter) { tEnter = t1; enterAxis = axis; }
				if (t2 < tExit) tExit = t2;
				if (tEnter > tExit) return false;
			}
			if (enterAxis < 0 || tEnter < 0f) return false;
			distance = tEnter;
			return true;
		}

		/// <summary>
		/// Only the collider and the point are filled in. Unity's hit also reports distance, normal
		/// and more, which this stub's RaycastHit has no members for.
		/// </summary>
		static RaycastHit MakeHit(Collider c, Vector3 point)
		{
			RaycastHit hit = new RaycastHit();
			hit.m_Collider = c;
			hit.m_Point = point;
			return hit;
		}
	}
}
