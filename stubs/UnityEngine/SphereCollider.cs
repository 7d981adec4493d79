// Stand-in for UnityEngine.SphereCollider: a ball around a centre, scaled by the largest axis of its Transform.
namespace UnityEngine {
	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool Round => true;

		internal override void Segment (out Vector3 a, out Vector3 b, out float r) {
			a = b = transform.TransformPoint (center);
			r = radius * Geometry.MaxOf (Geometry.Abs (transform.lossyScale));
		}

		internal override Bounds WorldBounds () {
			Segment (out Vector3 a, out Vector3 b, out float r);
			return Geometry.SegmentBounds (a, b, r);
		}

		internal override bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal) {
			Segment (out Vector3 c, out Vector3 b, out float r);
			normal = Vector3.zero;
			if (!Geometry.RaySphere (origin, direction, c, r, out distance) || distance > maxDistance)
				return false;
			normal = (origin + direction * distance - c).normalized;
			return true;
		}

		internal override bool SphereContact (Vector3 p, float r, Vector3 from, out float depth, out Vector3 normal, out Vector3 point) {
			return RoundContact (p, r, out depth, out normal, out point);
		}
	}
}
