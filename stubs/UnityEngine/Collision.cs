// Stand-in for UnityEngine.Collision and ContactPoint: what a collision message tells one side about the other.
namespace UnityEngine {
	public struct ContactPoint {
		Vector3 m_Point;
		Vector3 m_Normal;

		internal ContactPoint (Vector3 point, Vector3 normal) {
			m_Point = point;
			m_Normal = normal;
		}

		public Vector3 point => m_Point;

		// Points out of the other collider, towards the one that gets the message.
		public Vector3 normal => m_Normal;
	}

	public class Collision {
		readonly Collider other;
		readonly Rigidbody otherBody;
		readonly Vector3 relative;
		readonly ContactPoint[] points;

		internal Collision (Collider other, Rigidbody otherBody, Vector3 relative, ContactPoint[] points) {
			this.other = other;
			this.otherBody = otherBody;
			this.relative = relative;
			this.points = points;
		}

		// The other's velocity less this one's, as it was when they met.
		public Vector3 relativeVelocity => relative;

		public Collider collider => other;

		public Transform transform => otherBody != null ? otherBody.transform : other.transform;

		public ContactPoint[] contacts => points;
	}
}
