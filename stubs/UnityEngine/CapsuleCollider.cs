// Stand-in for UnityEngine.CapsuleCollider: a cylinder with round ends along one local axis (direction 0 x, 1 y, 2 z).
namespace UnityEngine {
	public class CapsuleCollider : Collider {
		/// <summary>
		/// Plain fields; Unity exposes center, radius, height and direction as properties with the
		/// same meanings.
		/// </summary>
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override bool Round => true;

		internal override void Segment (out Vector3 a, out Vector3 b, out float r) {
			Vector3 scale = Geometry.Abs (transform.lossyScale);
			float along = Geometry.Get (scale, direction);
			float across = direction == 0 ? Mathf.Max (scale.y, scale.z) : direction == 1 ? Mathf.Max (scale.x, scale.z) : Mathf.Max (scale.x, scale.y);
			r = radius * across;
			float half = Mathf.Max (0f, height * along * 0.5f - r);
			Vector3 c = transform.TransformPoint (center);
			Vector3 axis = transform.rotation * Geometry.Axis (direction);
			a = c - axis * half;
			b = c + axis * half;
		}

		internal override Bounds WorldBounds () {
			Segment (out Vector3 a, out Vector3 b, out float r);
			return Geometry.SegmentBounds (a, b, r);
		}

		internal override bool Raycast (Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal) {
			Segment (out Vector3 a, out Vector3 b, out float r);
			return Geometry.RayCapsule (origin, dir, a, b, r, out distance, out normal) && distance <= maxDistance;
		}

		internal override bool SphereContact (Vector3 p, float r, Vector3 from, out float depth, out Vector3 normal, out Vector3 point) {
			return RoundContact (p, r, out depth, out normal, out point);
		}
	}
}
