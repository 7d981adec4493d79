// Stand-in for UnityEngine.BoxCollider: a box of a size around a centre, turned and scaled with its Transform.
namespace UnityEngine {
	public class BoxCollider : Collider {
		/// <summary>
		/// Plain fields; Unity exposes center and size as properties with the same meanings.
		/// </summary>
		public Vector3 center;
		public Vector3 size = Vector3.one;

		void World (out Vector3 c, out Quaternion rot, out Vector3 extents) {
			c = transform.TransformPoint (center);
			rot = transform.rotation;
			extents = Geometry.Abs (Vector3.Scale (size, transform.lossyScale)) * 0.5f;
		}

		internal override Bounds WorldBounds () {
			World (out Vector3 c, out Quaternion rot, out Vector3 e);
			Vector3 reach = Geometry.Abs (rot * Vector3.right) * e.x + Geometry.Abs (rot * Vector3.up) * e.y + Geometry.Abs (rot * Vector3.forward) * e.z;
			return new Bounds (c, reach * 2f);
		}

		internal override void Segment (out Vector3 a, out Vector3 b, out float r) {
			World (out Vector3 c, out Quaternion rot, out Vector3 e);
			Geometry.BoxSegment (c, rot, e, out a, out b, out r);
		}

		internal override bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal) {
			World (out Vector3 c, out Quaternion rot, out Vector3 e);
			Quaternion inverse = Quaternion.Inverse (rot);
			Vector3 o = inverse * (origin - c), d = inverse * direction;
			distance = 0f;
			normal = Vector3.zero;
			if (Mathf.Abs (o.x) <= e.x && Mathf.Abs (o.y) <= e.y && Mathf.Abs (o.z) <= e.z)
				return false;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int hitAxis = 0;
			for (int axis = 0; axis < 3; axis++) {
				float oa = Geometry.Get (o, axis), da = Geometry.Get (d, axis), ea = Geometry.Get (e, axis);
				if (Mathf.Abs (da) < 1e-12f) {
					if (oa < -ea || oa > ea)
						return false;
					continue;
				}
				float t1 = (-ea - oa) / da, t2 = (ea - oa) / da;
				if (t1 > t2) {
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > near) {
					near = t1;
					hitAxis = axis;
				}
				far = Mathf.Min (far, t2);
				if (near > far || far < 0f)
					return false;
			}
			if (near < 0f || near > maxDistance)
				return false;
			distance = near;
			normal = rot * Geometry.Axis (hitAxis) * (Geometry.Get (d, hitAxis) > 0f ? -1f : 1f);
			return true;
		}

		internal override bool SphereContact (Vector3 p, float r, Vector3 from, out float depth, out Vector3 normal, out Vector3 point) {
			World (out Vector3 c, out Quaternion rot, out Vector3 e);
			Vector3 q = Quaternion.Inverse (rot) * (p - c);
			Vector3 inside = Geometry.Abs (q) - e;
			if (inside.x > 0f || inside.y > 0f || inside.z > 0f) {
				Vector3 near = Vector3.Min (Vector3.Max (q, -e), e);
				Vector3 diff = q - near;
				float dist = diff.magnitude;
				normal = rot * (diff / dist);
				depth = r - dist;
				point = c + rot * near;
			} else {
				// Inside: out through the nearest face.
				int k = inside.x >= inside.y && inside.x >= inside.z ? 0 : inside.y >= inside.z ? 1 : 2;
				float side = Geometry.Get (q, k) >= 0f ? 1f : -1f;
				normal = rot * Geometry.Axis (k) * side;
				depth = r - Geometry.Get (inside, k);
				point = c + rot * (q + Geometry.Axis (k) * (side * Geometry.Get (e, k) - Geometry.Get (q, k)));
			}
			return depth > -Physics.contactOffset;
		}
	}
}
