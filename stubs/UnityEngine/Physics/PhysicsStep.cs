// Engine stand-in: the fixed physics step, Physics.InternalStep(dt), called by the frame loop after
// FixedUpdate. It applies MovePosition/MoveRotation, integrates non-kinematic bodies (forces, gravity,
// drag, constraints), keeps held bodies at their joints, then pushes bodies' solid boxes out of other
// solid boxes along the axis they came in by (else the least penetration), cancelling the velocity
// into the contact with friction, and finally reports OnCollision*/OnTrigger* by SendMessage, telling
// Enter from Stay and Exit by the pairs that touched in the step before.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Physics
	{
		// One live collider in this step: its world box and the body it moves with.
		class Entry
		{
			public Collider collider;
			public Rigidbody own;   // the collider's attached body, or null
			public Rigidbody body;  // the body that moves it: own, or the holder of a held body
			public Vector3 min, max;
			public bool trigger;
			public bool hasBody;
			public int layer;
		}

		class Pair
		{
			public Entry a, b;
		}

		// A pair that touched: kept between steps to tell Enter from Stay and to send Exit.
		class Touch
		{
			public Collider a, b;
			public Rigidbody ownA, ownB;
			public bool trigger;
			public int step;
		}

		struct Message
		{
			public GameObject target;
			public string name;
			public object arg;
		}

		static readonly Dictionary<long, Touch> touches = new Dictionary<long, Touch>();
		static readonly List<Entry> entries = new List<Entry>();
		static readonly Dictionary<Rigidbody, List<Entry>> entriesByBody = new Dictionary<Rigidbody, List<Entry>>();
		static readonly List<Pair> solidPairs = new List<Pair>();
		static readonly List<Pair> triggerPairs = new List<Pair>();
		static readonly List<KeyValuePair<Rigidbody, Rigidbody>> jointPairs = new List<KeyValuePair<Rigidbody, Rigidbody>>();
		static readonly List<Message> messages = new List<Message>();
		static int stepIndex;

		static void ResetStep()
		{
			touches.Clear();
			entries.Clear();
			entriesByBody.Clear();
			solidPairs.Clear();
			triggerPairs.Clear();
			jointPairs.Clear();
			messages.Clear();
			stepIndex = 0;
		}

		internal static void InternalStep(float dt)
		{
			if (dt <= 0f) return;
			Rigidbody[] live = bodies.ToArray();
			if (live.Length == 0 && touches.Count == 0) return;
			stepIndex++;

			Integrate(live, dt);
			BuildEntries(live.Length > 0);
			FindPairs();

			bool moved = false;
			for (int pass = 0; pass < 2; pass++)
				foreach (Pair p in solidPairs)
					moved |= Resolve(p);
			if (moved)
			{
				ApplyHolds(live);
				WritePoses(live);
			}

			Report();
			Dispatch();
		}

		// ---- Bodies ----

		static void Integrate(Rigidbody[] live, float dt)
		{
			foreach (Rigidbody b in live)
			{
				b.stepStart = b.transform.position;
				b.simPosition = b.hasMovePosition ? b.movePosition : b.stepStart;
				b.simRotation = b.hasMoveRotation ? b.moveRotation : b.transform.rotation;
				b.writePose = b.hasMovePosition || b.hasMoveRotation;
				b.hasMovePosition = false;
				b.hasMoveRotation = false;
				b.depth = Depth(b.transform);
				b.follower = false;
				b.holdJoint = null;
				b.group = b;
			}

			// Held bodies (see Joints.cs) and the body pairs whose joints keep them from colliding.
			jointPairs.Clear();
			foreach (Joint j in joints.ToArray())
			{
				if (!j.registered) continue;
				Rigidbody body = j.GetComponent<Rigidbody>();
				if (body == null || !body.registered) continue;
				Rigidbody leader = j.connectedBody;
				if (leader != null && !leader.registered) continue;
				if (leader != null) jointPairs.Add(new KeyValuePair<Rigidbody, Rigidbody>(body, leader));
				// In this stub, only a ConfigurableJoint with x, y and z all Locked moves a body,
				// and Hold places that body exactly. Other joints only keep their two bodies from
				// colliding, and their drives and springs do nothing. In Unity, every joint type
				// is solved by the physics engine, so its drives and limits act.
				if (!j.Holds || body.isKinematic || body.follower) continue;
				body.follower = true;
				body.holdJoint = j;
				if (!j.holdCaptured || j.holdLeader != leader) Capture(j, body, leader);
			}

			foreach (Rigidbody b in live)
			{
				Vector3 pendingVelocity = b.pendingVelocity, pendingSpin = b.pendingSpin;
				b.pendingVelocity = Vector3.zero;
				b.pendingSpin = Vector3.zero;
				if (b.isKinematic || b.follower) continue;
				b.writePose = true;

				Vector3 v = b.velocity + pendingVelocity;
				if (b.useGravity) v += gravity * dt;
				v *= Mathf.Clamp01(1f - b.drag * dt);
				v = b.Freeze(v);
				b.SetVelocity(v);
				b.simPosition += v * dt;

				Vector3 w = (b.angularVelocity + pendingSpin) * Mathf.Clamp01(1f - b.angularDrag * dt);
				if (w.magnitude > b.maxAngularVelocity) w = w.normalized * b.maxAngularVelocity;
				w = b.FreezeSpin(w);
				b.SetSpin(w);
				float speed = w.magnitude;
				if (speed > 1e-6f) b.simRotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * b.simRotation;
			}

			ApplyHolds(live);
			WritePoses(live);
			foreach (Rigidbody b in live) b.stepMove = b.transform.position - b.stepStart;
		}

		static int Depth(Transform t)
		{
			int depth = 0;
			for (Transform p = t.parent; p != null; p = p.parent) depth++;
			return depth;
		}

		static void Capture(Joint j, Rigidbody body, Rigidbody leader)
		{
			Vector3 lp = leader != null ? leader.simPosition : Vector3.zero;
			Quaternion lr = leader != null ? leader.simRotation : Quaternion.identity;
			Vector3 worldAnchor = body.simPosition + (body.transform.TransformPoint(j.anchor) - body.transform.position);
			j.holdAnchor = Quaternion.Inverse(body.simRotation) * (worldAnchor - body.simPosition);
			j.holdPoint = Quaternion.Inverse(lr) * (worldAnchor - lp);
			j.holdLeader = leader;
			j.holdCaptured = true;
		}

		static void ApplyHolds(Rigidbody[] live)
		{
			foreach (Rigidbody b in live) b.holdMark = 0;
			foreach (Rigidbody b in live)
				if (b.follower) Hold(b);
		}

		// Places a held body from its holder (holders first, so chains of holds work).
		static void Hold(Rigidbody b)
		{
			if (b.holdMark != 0) return;
			b.holdMark = 1;
			Joint j = b.holdJoint;
			Rigidbody leader = j.holdLeader;
			Vector3 lp = Vector3.zero;
			Quaternion lr = Quaternion.identity;
			if (leader != null)
			{
				if (leader.follower) Hold(leader);
				lp = leader.simPosition;
				lr = leader.simRotation;
				b.group = leader.group;
			}
			b.simPosition = lp + lr * j.holdPoint - b.simRotation * j.holdAnchor;
			b.SetVelocity(leader != null ? leader.velocity : Vector3.zero);
			b.writePose = true;
			b.holdMark = 2;
		}

		// Writes simulated poses to the transforms, parents before children, so a body below another
		// body ends where it was simulated.
		static void WritePoses(Rigidbody[] live)
		{
			List<Rigidbody> order = new List<Rigidbody>();
			foreach (Rigidbody b in live)
				if (b.writePose) order.Add(b);
			order.Sort((p, q) => p.depth.CompareTo(q.depth));
			foreach (Rigidbody b in order)
			{
				if (b == null) continue;
				b.transform.position = b.simPosition;
				b.transform.rotation = b.simRotation;
			}
		}

		// ---- Colliders and pairs ----

		static void BuildEntries(bool anyBody)
		{
			entries.Clear();
			entriesByBody.Clear();
			if (!anyBody) return;
			foreach (Collider c in colliders)
			{
				if (!c.Active) continue;
				Vector3 min, max;
				// Contacts and triggers use this axis-aligned world box in this stub, unlike
				// Unity, which tests the collider's actual shape (sphere, capsule, mesh or rotated
				// box). The box holds the whole shape, so colliders can touch sooner here than
				// they would in Unity.
				c.GetWorldBox(out min, out max);
				Rigidbody own = c.LiveBody();
				if (own != null && !own.detectCollisions) continue;
				Entry e = new Entry();
				e.collider = c;
				e.own = own;
				e.body = own != null ? own.group : null;
				e.hasBody = own != null;
				e.min = min;
				e.max = max;
				e.trigger = c.isTrigger;
				e.layer = c.gameObject.layer;
				entries.Add(e);
				if (e.body != null)
				{
					List<Entry> list;
					if (!entriesByBody.TryGetValue(e.body, out list)) entriesByBody[e.body] = list = new List<Entry>();
					list.Add(e);
				}
			}
		}

		// Sort and sweep on x; only pairs with a body on at least one side are kept.
		static void FindPairs()
		{
			solidPairs.Clear();
			triggerPairs.Clear();
			if (entriesByBody.Count == 0) return;
			entries.Sort((p, q) => p.min.x.CompareTo(q.min.x));
			float m = defaultContactOffset;
			for (int i = 0; i < entries.Count; i++)
			{
				Entry a = entries[i];
				for (int k = i + 1; k < entries.Count; k++)
				{
					Entry b = entries[k];
					if (b.min.x > a.max.x + m) break;
					if (!a.hasBody && !b.hasBody) continue;
					if (b.min.y > a.max.y + m || b.max.y < a.min.y - m || b.min.z > a.max.z + m || b.max.z < a.min.z - m) continue;
					if (a.own != null && a.own == b.own) continue;
					if (Ignored(a.collider, b.collider, a.layer, b.layer)) continue;
					Pair pair = new Pair();
					pair.a = a;
					pair.b = b;
					if (a.trigger || b.trigger)
					{
						triggerPairs.Add(pair);
						continue;
					}
					if (a.body == b.body) continue;
					if (!Simulated(a.body) && !Simulated(b.body)) continue;
					if (JointConnected(a.own, b.own)) continue;
					solidPairs.Add(pair);
				}
			}
		}

		static bool Simulated(Rigidbody body) { return body != null && !body.isKinematic; }

		static bool JointConnected(Rigidbody a, Rigidbody b)
		{
			if (a == null || b == null) return false;
			foreach (KeyValuePair<Rigidbody, Rigidbody> p in jointPairs)
				if ((p.Key == a && p.Value == b) || (p.Key == b && p.Value == a)) return true;
			return false;
		}

		static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static Vector3 AxisVector(int axis, float value)
		{
			return new Vector3(axis == 0 ? value : 0f, axis == 1 ? value : 0f, axis == 2 ? value : 0f);
		}

		// Depth per axis: the distance that separates the boxes (negative: the gap).
		static Vector3 Overlap(Vector3 amin, Vector3 amax, Vector3 bmin, Vector3 bmax)
		{
			return new Vector3(
				Mathf.Min(amax.x - bmin.x, bmax.x - amin.x),
				Mathf.Min(amax.y - bmin.y, bmax.y - amin.y),
				Mathf.Min(amax.z - bmin.z, bmax.z - amin.z));
		}

		// ---- Contacts ----

		static bool Resolve(Pair p)
		{
			Entry a = p.a, b = p.b;
			Rigidbody ba = a.body, bb = b.body;
			bool da = ba != null && ba.Dynamic, db = bb != null && bb.Dynamic;
			if (!da && !db) return false;
			Vector3 o = Overlap(a.min, a.max, b.min, b.max);
			if (o.x <= 0f || o.y <= 0f || o.z <= 0f) return false;

			// The axis the boxes came together along this step, else the least penetration.
			Vector3 ma = ba != null ? ba.stepMove : Vector3.zero, mb = bb != null ? bb.stepMove : Vector3.zero;
			Vector3 prior = Overlap(a.min - ma, a.max - ma, b.min - mb, b.max - mb);
			int axis = -1;
			float depth = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
				if (Axis(prior, i) <= 0f && Axis(o, i) < depth) { depth = Axis(o, i); axis = i; }
			bool swept = axis >= 0;
			if (!swept)
				for (int i = 0; i < 3; i++)
					if (Axis(o, i) < depth) { depth = Axis(o, i); axis = i; }

			float rel = Axis(ma, axis) - Axis(mb, axis);
			float sign;
			if (swept && Mathf.Abs(rel) > 1e-7f) sign = rel > 0f ? -1f : 1f;
			else sign = Axis(a.min + a.max, axis) < Axis(b.min + b.max, axis) ? -1f : 1f;
			Vector3 n = AxisVector(axis, sign);

			float ia = da ? InverseMass(ba) : 0f, ib = db ? InverseMass(bb) : 0f;
			float sum = ia + ib;
			// Contacts here move and slow bodies but never turn them: no angular velocity comes
			// from a contact. In Unity, a contact away from a body's centre of mass also makes it
			// spin.
			if (da) Push(ba, n * (depth * ia / sum));
			if (db) Push(bb, n * (-depth * ib / sum));

			// Velocity: stop the approach, then friction.
			Vector3 va = da ? ba.velocity : Vector3.zero, vb = db ? bb.velocity : Vector3.zero;
			float vn = Vector3.Dot(va - vb, n);
			// This step only removes the approaching normal speed and then applies friction, so
			// nothing bounces. In Unity, a material's bounciness can make the bodies rebound.
			if (vn < 0f)
			{
				PhysicMaterial pa = a.collider.sharedMaterial, pb = b.collider.sharedMaterial;
				float j = -vn / sum;
				va += n * (j * ia);
				vb -= n * (j * ib);

				Vector3 rv = va - vb;
				Vector3 vt = rv - n * Vector3.Dot(rv, n);
				float vtLength = vt.magnitude;
				if (vtLength > 1e-6f)
				{
					float staticMu = PhysicMaterial.Combine(StaticFriction(pa), FrictionMode(pa), StaticFriction(pb), FrictionMode(pb));
					float dynamicMu = PhysicMaterial.Combine(DynamicFriction(pa), FrictionMode(pa), DynamicFriction(pb), FrictionMode(pb));
					float needed = vtLength / sum;
					float jt = needed <= staticMu * j ? needed : dynamicMu * j;
					Vector3 t = vt / vtLength;
					va -= t * (jt * ia);
					vb += t * (jt * ib);
				}
				if (da) ba.SetVelocity(ba.Freeze(va));
				if (db) bb.SetVelocity(bb.Freeze(vb));
			}
			return true;
		}

		static float InverseMass(Rigidbody body) { return body.mass > 0f ? 1f / body.mass : 1f; }

		static float StaticFriction(PhysicMaterial m) { return m != null ? m.staticFriction : 0.6f; }
		static float DynamicFriction(PhysicMaterial m) { return m != null ? m.dynamicFriction : 0.6f; }
		static PhysicMaterialCombine FrictionMode(PhysicMaterial m) { return m != null ? m.frictionCombine : PhysicMaterialCombine.Average; }

		static void Push(Rigidbody body, Vector3 delta)
		{
			delta = body.Freeze(delta);
			body.simPosition += delta;
			List<Entry> list;
			if (!entriesByBody.TryGetValue(body, out list)) return;
			foreach (Entry e in list)
			{
				e.min += delta;
				e.max += delta;
			}
		}

		// ---- Reports ----

		static void Report()
		{
			float offset = defaultContactOffset;
			foreach (Pair p in solidPairs)
			{
				Vector3 o = Overlap(p.a.min, p.a.max, p.b.min, p.b.max);
				if (o.x <= -offset || o.y <= -offset || o.z <= -offset) continue;
				Touched(p, false);
			}
			foreach (Pair p in triggerPairs)
			{
				Vector3 o = Overlap(p.a.min, p.a.max, p.b.min, p.b.max);
				if (o.x < -1e-4f || o.y < -1e-4f || o.z < -1e-4f) continue;
				Touched(p, true);
			}

			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, Touch> kv in touches)
				if (kv.Value.step != stepIndex) gone.Add(kv.Key);
			foreach (long key in gone)
			{
				Touch t = touches[key];
				touches.Remove(key);
				// A destroyed collider just drops out; one that was disabled or left the layer matrix
				// gives Exit to the side that is still there.
				if (t.a == null || t.b == null) continue;
				Send(t, "Exit");
			}
		}

		static void Touched(Pair p, bool trigger)
		{
			long key = PairKey(p.a.collider, p.b.collider);
			Touch t;
			string phase = "Stay";
			if (touches.TryGetValue(key, out t) && t.trigger != trigger)
			{
				Send(t, "Exit");
				touches.Remove(key);
				t = null;
			}
			if (t == null || !touches.ContainsKey(key))
			{
				t = new Touch();
				touches[key] = t;
				phase = "Enter";
			}
			t.a = p.a.collider;
			t.b = p.b.collider;
			t.ownA = p.a.own;
			t.ownB = p.b.own;
			t.trigger = trigger;
			t.step = stepIndex;
			Send(t, phase);
		}

		static void Send(Touch t, string phase)
		{
			if (t.trigger)
			{
				Queue(t.a, t.ownA, "OnTrigger" + phase, t.b);
				Queue(t.b, t.ownB, "OnTrigger" + phase, t.a);
				return;
			}
			Queue(t.a, t.ownA, "OnCollision" + phase, MakeCollision(t.b, t.ownB));
			Queue(t.b, t.ownB, "OnCollision" + phase, MakeCollision(t.a, t.ownA));
		}

		static Collision MakeCollision(Collider other, Rigidbody otherBody)
		{
			Collision c = new Collision();
			c.m_Collider = other;
			c.m_Rigidbody = otherBody != null ? otherBody : null;
			return c;
		}

		// The message goes to the collider's object and, when its body sits on another object (a
		// parent), to the body's object too.
		static void Queue(Collider self, Rigidbody own, string name, object arg)
		{
			if (self == null || !self.Active) return;
			GameObject go = self.gameObject;
			messages.Add(new Message { target = go, name = name, arg = arg });
			if (own != null && own.gameObject != go) messages.Add(new Message { target = own.gameObject, name = name, arg = arg });
		}

		static void Dispatch()
		{
			Message[] list = messages.ToArray();
			messages.Clear();
			foreach (Message m in list)
			{
				if (m.target == null) continue;
				try
				{
					m.target.SendMessage(m.name, m.arg, SendMessageOptions.DontRequireReceiver);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}
	}
}
