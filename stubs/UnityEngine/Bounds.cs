// Stands in for Unity's UnityEngine.Bounds (axis-aligned box from a centre and extents).
using System;

namespace UnityEngine {
	/// <summary>
	/// Only part of Unity's Bounds: Contains, ClosestPoint, SqrDistance, Expand and
	/// Encapsulate(Bounds) are not here.
	/// </summary>
	public struct Bounds {
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds (Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax (Vector3 min, Vector3 max) {
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate (Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

		public bool Intersects (Bounds bounds) {
			Vector3 lo = min, hi = max, blo = bounds.min, bhi = bounds.max;
			return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
		}

		// Slab test. distance is where the ray enters the box, or 0 when it starts inside.
		public bool IntersectRay (Ray ray, out float distance) {
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
			for (int axis = 0; axis < 3; axis++) {
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float la = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float ha = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (MathF.Abs(da) < 1e-12f) {
					if (oa < la || oa > ha) { distance = 0f; return false; }
					continue;
				}
				float t1 = (la - oa) / da, t2 = (ha - oa) / da;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tMin) tMin = t1;
				if (t2 < tMax) tMax = t2;
				if (tMin > tMax || tMax < 0f) { distance = 0f; return false; }
			}
			distance = tMin > 0f ? tMin : 0f;
			return true;
		}

		public override string ToString () { return "Center: " + m_Center + ", Extents: " + m_Extents; }
	}
}
