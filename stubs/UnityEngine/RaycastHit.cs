// Stand-in for UnityEngine.RaycastHit: where a ray met a collider.
namespace UnityEngine {
	public struct RaycastHit {
		Vector3 m_Point;
		float m_Distance;
		Collider m_Collider;

		internal RaycastHit (Vector3 point, float distance, Collider collider) {
			m_Point = point;
			m_Distance = distance;
			m_Collider = collider;
		}

		public Vector3 point => m_Point;

		public float distance => m_Distance;

		public Collider collider => m_Collider;
	}
}
