// Engine stand-in: AnimationCurve and Keyframe. Evaluate interpolates cubic Hermite segments with the
// keys' tangents (an infinite tangent holds the left key's value), clamped before the first key and
// after the last one.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		float m_Time;
		float m_Value;
		float m_InTangent;
		float m_OutTangent;

		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			m_Time = time;
			m_Value = value;
			m_InTangent = inTangent;
			m_OutTangent = outTangent;
		}

		public float time { get { return m_Time; } set { m_Time = value; } }
		public float value { get { return m_Value; } set { m_Value = value; } }
		public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
		public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
	}

	[Serializable]
	public class AnimationCurve
	{
		// Keys sorted by time.
		Keyframe[] m_Keys;

		public AnimationCurve() { m_Keys = new Keyframe[0]; }

		public AnimationCurve(params Keyframe[] keys)
		{
			m_Keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			Array.Sort(m_Keys, (a, b) => a.time.CompareTo(b.time));
		}

		Keyframe[] Keys { get { if (m_Keys == null) m_Keys = new Keyframe[0]; return m_Keys; } }

		public Keyframe this[int index] { get { return Keys[index]; } }

		public int length { get { return Keys.Length; } }

		public float Evaluate(float time)
		{
			Keyframe[] k = Keys;
			if (k.Length == 0) return 0f;
			if (k.Length == 1) return k[0].value;
			if (time < k[0].time) return k[0].value;
			if (time > k[k.Length - 1].time) return k[k.Length - 1].value;

			int lo = 0, hi = k.Length - 1;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (k[mid].time <= time) lo = mid;
				else hi = mid;
			}
			return EvaluateSegment(k[lo], k[hi], time);
		}

		/// <summary>
		/// Every segment is a plain cubic Hermite curve over the keys' tangents. Keyframes here
		/// carry no weights, so the weighted Bezier segments that Unity evaluates for weighted keys
		/// never arise.
		/// </summary>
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

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd) return new AnimationCurve(new Keyframe(timeStart, valueStart));
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}
	}
}
