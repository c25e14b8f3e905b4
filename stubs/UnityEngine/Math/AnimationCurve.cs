// Engine stand-in: AnimationCurve and Keyframe. Evaluate interpolates cubic Hermite segments with the
// keys' tangents (an infinite tangent holds the left key's value), clamped before the first key and
// after the last one unless the wrap mode loops or ping-pongs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;
		int m_TangentMode;
		float m_InWeight;
		float m_OutWeight;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
			m_TangentMode = 0;
			m_InWeight = 1f / 3f;
			m_OutWeight = 1f / 3f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
			: this(time, value, inTangent, outTangent)
		{
			m_InWeight = inWeight;
			m_OutWeight = outWeight;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
		public int tangentMode { get { return m_TangentMode; } set { m_TangentMode = value; } }
		public float inWeight { get { return m_InWeight; } set { m_InWeight = value; } }
		public float outWeight { get { return m_OutWeight; } set { m_OutWeight = value; } }
	}

	[Serializable]
	public class AnimationCurve : IEquatable<AnimationCurve>
	{
		// Keys sorted by time.
		Keyframe[] m_Keys;
		// Wrap modes as the numbers of Unity's WrapMode (0 Default, 1 Once/Clamp, 2 Loop, 4 PingPong, 8 ClampForever).
		int m_PreInfinity;
		int m_PostInfinity;

		const int WrapLoop = 2;
		const int WrapPingPong = 4;

		public AnimationCurve() { m_Keys = new Keyframe[0]; }

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = new Keyframe[0];
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return (Keyframe[])Keys.Clone(); }
			set
			{
				Keyframe[] copy = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(copy, (a, b) => a.time.CompareTo(b.time));
				m_Keys = copy;
			}
		}

		Keyframe[] Keys { get { if (m_Keys == null) m_Keys = new Keyframe[0]; return m_Keys; } }

		public Keyframe this[int index] { get { return Keys[index]; } }

		public int length { get { return Keys.Length; } }

		// Before the first key / after the last: Loop and PingPong repeat the curve, anything else clamps.
		public WrapMode preWrapMode { get { return (WrapMode)m_PreInfinity; } set { m_PreInfinity = (int)value; } }
		public WrapMode postWrapMode { get { return (WrapMode)m_PostInfinity; } set { m_PostInfinity = (int)value; } }

		// Adds a key with smooth tangents taken from its neighbours; -1 when a key already sits at that time.
		public int AddKey(float time, float value)
		{
			Keyframe[] k = Keys;
			int index = InsertIndex(time);
			if (index < 0) return -1;
			float slope = 0f;
			bool hasPrev = index > 0;
			bool hasNext = index < k.Length;
			if (hasPrev && hasNext)
			{
				float dt = k[index].time - k[index - 1].time;
				if (dt > 0f) slope = (k[index].value - k[index - 1].value) / dt;
			}
			return Insert(index, new Keyframe(time, value, slope, slope));
		}

		public int AddKey(Keyframe key)
		{
			int index = InsertIndex(key.time);
			if (index < 0) return -1;
			return Insert(index, key);
		}

		public int MoveKey(int index, Keyframe key)
		{
			RemoveKey(index);
			int at = InsertIndex(key.time);
			if (at < 0)
			{
				// Another key holds that time: replace it (as Unity).
				int existing = Array.FindIndex(Keys, k => k.time == key.time);
				m_Keys[existing] = key;
				return existing;
			}
			return Insert(at, key);
		}

		public void RemoveKey(int index)
		{
			List<Keyframe> list = new List<Keyframe>(Keys);
			list.RemoveAt(index);
			m_Keys = list.ToArray();
		}

		int InsertIndex(float time)
		{
			Keyframe[] k = Keys;
			int i = 0;
			while (i < k.Length && k[i].time < time) i++;
			if (i < k.Length && k[i].time == time) return -1;
			return i;
		}

		int Insert(int index, Keyframe key)
		{
			List<Keyframe> list = new List<Keyframe>(Keys);
			list.Insert(index, key);
			m_Keys = list.ToArray();
			return index;
		}

		// Sets the key's tangents from its neighbours (weight 0 = Catmull-Rom-like slope).
		public void SmoothTangents(int index, float weight)
		{
			Keyframe[] k = Keys;
			if (index < 0 || index >= k.Length) return;
			float slope = 0f;
			if (index > 0 && index < k.Length - 1)
			{
				float dt = k[index + 1].time - k[index - 1].time;
				if (dt > 0f) slope = (k[index + 1].value - k[index - 1].value) / dt;
			}
			k[index].inTangent = slope;
			k[index].outTangent = slope;
		}

		public float Evaluate(float time)
		{
			Keyframe[] k = Keys;
			if (k.Length == 0) return 0f;
			if (k.Length == 1) return k[0].value;
			float start = k[0].time;
			float end = k[k.Length - 1].time;
			float span = end - start;
			if (time < start)
			{
				if (span > 0f && m_PreInfinity == WrapLoop) time = start + Mathf.Repeat(time - start, span);
				else if (span > 0f && m_PreInfinity == WrapPingPong) time = start + Mathf.PingPong(time - start, span);
				else return k[0].value;
			}
			else if (time > end)
			{
				if (span > 0f && m_PostInfinity == WrapLoop) time = start + Mathf.Repeat(time - start, span);
				else if (span > 0f && m_PostInfinity == WrapPingPong) time = start + Mathf.PingPong(time - start, span);
				else return k[k.Length - 1].value;
			}

			int lo = 0, hi = k.Length - 1;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (k[mid].time <= time) lo = mid;
				else hi = mid;
			}
			return EvaluateSegment(k[lo], k[hi], time);
		}

		static float EvaluateSegment(Keyframe a, Keyframe b, float time)
		{
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
		{
			return Linear(timeStart, value, timeEnd, value);
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}

		public override bool Equals(object o) { return Equals(o as AnimationCurve); }

		public bool Equals(AnimationCurve other)
		{
			if ((object)other == null) return false;
			if ((object)other == this) return true;
			if (m_PreInfinity != other.m_PreInfinity || m_PostInfinity != other.m_PostInfinity) return false;
			Keyframe[] a = Keys, b = other.Keys;
			if (a.Length != b.Length) return false;
			for (int i = 0; i < a.Length; i++)
				if (!a[i].Equals(b[i])) return false;
			return true;
		}

		public override int GetHashCode() { return Keys.Length.GetHashCode() ^ m_PreInfinity ^ (m_PostInfinity << 4); }
	}
}
