// Stand-in for UnityEngine.Collider: the base of the shapes that raycasts hit and bodies touch, in world space from its Transform.
using System;

namespace UnityEngine {
	public abstract class Collider : Component {
		public bool isTrigger;
		bool on = true;

		// This step's body (set by the physics step).
		[NonSerialized] internal Rigidbody body;
		[NonSerialized] internal Bounds stepBounds;

		protected Collider () {
			Physics.colliders.Add (this);
		}

		public bool enabled {
			get { return on; }
			set { on = value; }
		}

		// The Rigidbody on this object or the nearest parent that has one.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody> ();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		internal bool Live => on && !destroyed && gameObject != null && gameObject.activeInHierarchy;

		internal abstract Bounds WorldBounds ();

		// The shape as a segment with a radius: exact for spheres and capsules, a fit for boxes and meshes.
		internal abstract void Segment (out Vector3 a, out Vector3 b, out float radius);

		internal virtual bool Round => false;

		// The nearest entry of a ray (unit direction) within maxDistance; a ray starting inside a solid shape misses it.
		internal abstract bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal);

		// A sphere against this shape: depth of overlap (negative when apart), the normal from this shape towards the
		// sphere and the point on this shape's surface. from is where the sphere's centre was before the step.
		internal abstract bool SphereContact (Vector3 center, float radius, Vector3 from, out float depth, out Vector3 normal, out Vector3 point);

		// Called before a run of SphereContact calls inside the given box (meshes pick their triangles there).
		internal virtual void Prepare (Bounds region) {
		}

		// Segment-and-radius shapes (spheres, capsules) touch a sphere the same way.
		internal bool RoundContact (Vector3 center, float radius, out float depth, out Vector3 normal, out Vector3 point) {
			Segment (out Vector3 a, out Vector3 b, out float r);
			Vector3 q = Geometry.ClosestOnSegment (center, a, b);
			Vector3 d = center - q;
			float dist = d.magnitude;
			normal = dist > 1e-6f ? d / dist : Vector3.up;
			depth = r + radius - dist;
			point = q + normal * r;
			return depth > -Physics.contactOffset;
		}
	}

	// Plain geometry the colliders share.
	internal static class Geometry {
		internal static float Get (Vector3 v, int axis) {
			return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
		}

		internal static Vector3 Axis (int axis) {
			return axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
		}

		internal static Vector3 Abs (Vector3 v) {
			return new Vector3 (Mathf.Abs (v.x), Mathf.Abs (v.y), Mathf.Abs (v.z));
		}

		internal static float MaxOf (Vector3 v) {
			return Mathf.Max (v.x, Mathf.Max (v.y, v.z));
		}

		// A box as a segment along its longest axis, as thick as the mean of the other two half sizes.
		internal static void BoxSegment (Vector3 c, Quaternion rot, Vector3 e, out Vector3 a, out Vector3 b, out float r) {
			int k = e.x >= e.y && e.x >= e.z ? 0 : e.y >= e.z ? 1 : 2;
			r = (e.x + e.y + e.z - Get (e, k)) * 0.5f;
			Vector3 half = rot * Axis (k) * Mathf.Max (0f, Get (e, k) - r);
			a = c - half;
			b = c + half;
		}

		internal static Bounds SegmentBounds (Vector3 a, Vector3 b, float r) {
			var bounds = new Bounds ();
			bounds.SetMinMax (Vector3.Min (a, b) - new Vector3 (r, r, r), Vector3.Max (a, b) + new Vector3 (r, r, r));
			return bounds;
		}

		internal static Vector3 ClosestOnSegment (Vector3 p, Vector3 a, Vector3 b) {
			Vector3 ab = b - a;
			float len = Vector3.Dot (ab, ab);
			if (len < 1e-12f)
				return a;
			return a + ab * Mathf.Clamp01 (Vector3.Dot (p - a, ab) / len);
		}

		// The nearest entry of a ray into a sphere; false when it misses or starts inside.
		internal static bool RaySphere (Vector3 o, Vector3 d, Vector3 c, float r, out float t) {
			Vector3 m = o - c;
			float b = Vector3.Dot (m, d);
			float cc = Vector3.Dot (m, m) - r * r;
			t = 0f;
			if (cc <= 0f)
				return false;
			float disc = b * b - cc;
			if (b > 0f || disc < 0f)
				return false;
			t = -b - Mathf.Sqrt (disc);
			return true;
		}

		// The capsule as a cylinder between two spheres; false when it misses or starts inside.
		internal static bool RayCapsule (Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r, out float t, out Vector3 normal) {
			t = float.PositiveInfinity;
			normal = Vector3.zero;
			if ((o - ClosestOnSegment (o, a, b)).sqrMagnitude <= r * r)
				return false;
			Vector3 axis = b - a;
			float len = axis.magnitude;
			if (len > 1e-6f) {
				Vector3 u = axis / len;
				Vector3 m = o - a;
				Vector3 dp = d - u * Vector3.Dot (d, u), mp = m - u * Vector3.Dot (m, u);
				float qa = Vector3.Dot (dp, dp), qb = Vector3.Dot (dp, mp), qc = Vector3.Dot (mp, mp) - r * r;
				float disc = qb * qb - qa * qc;
				if (qa > 1e-12f && disc >= 0f) {
					float tc = (-qb - Mathf.Sqrt (disc)) / qa;
					float along = Vector3.Dot (m + d * tc, u);
					if (tc >= 0f && along >= 0f && along <= len)
						t = tc;
				}
			}
			if (RaySphere (o, d, a, r, out float ta) && ta < t)
				t = ta;
			if (RaySphere (o, d, b, r, out float tb) && tb < t)
				t = tb;
			if (float.IsPositiveInfinity (t))
				return false;
			Vector3 p = o + d * t;
			normal = (p - ClosestOnSegment (p, a, b)).normalized;
			return true;
		}

		// Möller–Trumbore, both faces.
		internal static bool RayTriangle (Vector3 o, Vector3 d, Vector3 a, Vector3 b, Vector3 c, out float t) {
			t = 0f;
			Vector3 e1 = b - a, e2 = c - a;
			Vector3 p = Vector3.Cross (d, e2);
			float det = Vector3.Dot (e1, p);
			if (Mathf.Abs (det) < 1e-12f)
				return false;
			float inv = 1f / det;
			Vector3 s = o - a;
			float u = Vector3.Dot (s, p) * inv;
			if (u < 0f || u > 1f)
				return false;
			Vector3 q = Vector3.Cross (s, e1);
			float v = Vector3.Dot (d, q) * inv;
			if (v < 0f || u + v > 1f)
				return false;
			t = Vector3.Dot (e2, q) * inv;
			return t >= 0f;
		}

		// The point of a triangle nearest to p (Ericson, Real-Time Collision Detection 5.1.5).
		internal static Vector3 ClosestOnTriangle (Vector3 p, Vector3 a, Vector3 b, Vector3 c) {
			Vector3 ab = b - a, ac = c - a, ap = p - a;
			float d1 = Vector3.Dot (ab, ap), d2 = Vector3.Dot (ac, ap);
			if (d1 <= 0f && d2 <= 0f)
				return a;
			Vector3 bp = p - b;
			float d3 = Vector3.Dot (ab, bp), d4 = Vector3.Dot (ac, bp);
			if (d3 >= 0f && d4 <= d3)
				return b;
			float vc = d1 * d4 - d3 * d2;
			if (vc <= 0f && d1 >= 0f && d3 <= 0f)
				return a + ab * (d1 / (d1 - d3));
			Vector3 cp = p - c;
			float d5 = Vector3.Dot (ab, cp), d6 = Vector3.Dot (ac, cp);
			if (d6 >= 0f && d5 <= d6)
				return c;
			float vb = d5 * d2 - d1 * d6;
			if (vb <= 0f && d2 >= 0f && d6 <= 0f)
				return a + ac * (d2 / (d2 - d6));
			float va = d3 * d6 - d5 * d4;
			if (va <= 0f && d4 - d3 >= 0f && d5 - d6 >= 0f)
				return b + (c - b) * ((d4 - d3) / ((d4 - d3) + (d5 - d6)));
			float denom = 1f / (va + vb + vc);
			return a + ab * (vb * denom) + ac * (vc * denom);
		}
	}
}
