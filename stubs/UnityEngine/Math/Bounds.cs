// Engine stand-in: Bounds, an axis-aligned box (center and half-size), with the overlap and ray tests
// the physics stand-in builds on.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		public void Expand(float amount)
		{
			amount *= 0.5f;
			m_Extents += new Vector3(amount, amount, amount);
		}

		public void Expand(Vector3 amount) { m_Extents += amount * 0.5f; }

		// Touching boxes count as intersecting.
		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x
				&& aMin.y <= bMax.y && aMax.y >= bMin.y
				&& aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}

		public float SqrDistance(Vector3 point) { return (ClosestPoint(point) - point).sqrMagnitude; }

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		// Slab test. distance is where the ray enters the box along its (unit) direction; it is negative
		// when the ray starts inside the box (as Unity). False when the box is wholly behind the origin.
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 o = ray.origin, d = ray.direction, lo = min, hi = max;
			float tMin = float.NegativeInfinity;
			float tMax = float.PositiveInfinity;
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float inv = 1f / d[i];
				float t1 = (lo[i] - o[i]) * inv;
				float t2 = (hi[i] - o[i]) * inv;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
				if (t1 > tMin) tMin = t1;
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax) return false;
			}
			if (tMax < 0f) return false;
			distance = tMin;
			return true;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs) { return lhs.center == rhs.center && lhs.extents == rhs.extents; }
		public static bool operator !=(Bounds lhs, Bounds rhs) { return !(lhs == rhs); }

		public override bool Equals(object other) { return other is Bounds && Equals((Bounds)other); }
		public bool Equals(Bounds other) { return m_Center.Equals(other.m_Center) && m_Extents.Equals(other.m_Extents); }
		public override int GetHashCode() { return m_Center.GetHashCode() ^ (m_Extents.GetHashCode() << 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", m_Center, m_Extents);
		}
	}
}
