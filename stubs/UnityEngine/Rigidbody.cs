// Stand-in for UnityEngine.Rigidbody, ForceMode and RigidbodyConstraints: a body that the physics step moves by its velocity, forces and gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode {
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	// Positions are frozen along the world axes, rotations about the body's own axes.
	public enum RigidbodyConstraints {
		/// <summary>
		/// Unity also defines FreezePosition, FreezeRotation and FreezeAll as the combined flags;
		/// this stub has none of them, so code built against it must OR the single flags together.
		/// </summary>
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component {
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;

		[NonSerialized] public float maxAngularVelocity = 7f;
		[NonSerialized] Vector3 linearVelocity;
		[NonSerialized] Vector3 spin;
		[NonSerialized] bool sleeping;
		[NonSerialized] Vector3 force, acceleration, impulse, velocityChange;
		[NonSerialized] Vector3 torque, angularAcceleration, angularImpulse, angularVelocityChange;
		[NonSerialized] bool moving;
		[NonSerialized] Vector3 moveTarget;
		// The inverse inertia about the body's own axes, from a box around its colliders.
		[NonSerialized] Vector3 inverseInertia = Vector3.one;
		// This step's colliders and where the body stood before it moved.
		[NonSerialized] internal List<Collider> colliders = new List<Collider> ();
		[NonSerialized] internal Vector3 stepStart;

		public Rigidbody () {
			Physics.bodies.Add (this);
		}

		public Vector3 velocity {
			get { return linearVelocity; }
			set {
				linearVelocity = value;
				if (value != Vector3.zero)
					sleeping = false;
			}
		}

		public Vector3 angularVelocity {
			get { return spin; }
			set {
				spin = value;
				if (value != Vector3.zero)
					sleeping = false;
			}
		}

		public Vector3 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation {
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		public void AddForce (Vector3 f) {
			AddForce (f, ForceMode.Force);
		}

		public void AddForce (Vector3 f, ForceMode mode) {
			switch (mode) {
			case ForceMode.Force: force += f; break;
			case ForceMode.Acceleration: acceleration += f; break;
			case ForceMode.Impulse: impulse += f; break;
			case ForceMode.VelocityChange: velocityChange += f; break;
			}
			if (f != Vector3.zero)
				sleeping = false;
		}

		public void AddTorque (Vector3 t) {
			AddTorque (t, ForceMode.Force);
		}

		public void AddTorque (Vector3 t, ForceMode mode) {
			switch (mode) {
			case ForceMode.Force: torque += t; break;
			case ForceMode.Acceleration: angularAcceleration += t; break;
			case ForceMode.Impulse: angularImpulse += t; break;
			case ForceMode.VelocityChange: angularVelocityChange += t; break;
			}
			if (t != Vector3.zero)
				sleeping = false;
		}

		// Taken to at the next physics step.
		public void MovePosition (Vector3 target) {
			moving = true;
			moveTarget = target;
			sleeping = false;
		}

		/// <summary>
		/// A body sleeps here only after Sleep is called; Unity also puts a body to sleep on its
		/// own once its energy stays below the sleep threshold.
		/// </summary>
		public bool IsSleeping () {
			return sleeping;
		}

		public void Sleep () {
			sleeping = true;
			linearVelocity = Vector3.zero;
			spin = Vector3.zero;
		}

		internal void WakeUp () {
			sleeping = false;
		}

		// The centre of mass stays at the transform's origin.
		public void ResetCenterOfMass () {
		}

		// The inertia is worked out again from the colliders on every step.
		public void ResetInertiaTensor () {
		}

		internal bool Dynamic => !isKinematic;

		internal bool Valid => !destroyed && gameObject != null && gameObject.activeInHierarchy;

		// Inertia of a solid box around this step's solid colliders, in the body's own axes.
		internal void ComputeInertia () {
			Quaternion inverse = Quaternion.Inverse (transform.rotation);
			Vector3 origin = transform.position;
			Vector3 lo = Vector3.zero, hi = Vector3.zero;
			bool any = false;
			foreach (Collider c in colliders) {
				if (c.isTrigger)
					continue;
				c.Segment (out Vector3 a, out Vector3 b, out float r);
				Vector3 la = inverse * (a - origin), lb = inverse * (b - origin), e = new Vector3 (r, r, r);
				Vector3 min = Vector3.Min (la, lb) - e, max = Vector3.Max (la, lb) + e;
				lo = any ? Vector3.Min (lo, min) : min;
				hi = any ? Vector3.Max (hi, max) : max;
				any = true;
			}
			Vector3 s = any ? hi - lo : Vector3.one;
			float k = mass / 12f;
			// Unity derives the inertia tensor from each collider's own shape, while this stub
			// always uses one solid box around them all, so spheres and capsules turn differently
			// than in Unity.
			inverseInertia = new Vector3 (Inverse (k * (s.y * s.y + s.z * s.z)), Inverse (k * (s.x * s.x + s.z * s.z)), Inverse (k * (s.x * s.x + s.y * s.y)));
		}

		static float Inverse (float v) {
			return v > 1e-9f ? 1f / v : 0f;
		}

		bool Frozen (RigidbodyConstraints flag) {
			return (constraints & flag) != 0;
		}

		internal float InverseMass => mass > 0f ? 1f / mass : 0f;

		// The world-space angular velocity change that a world-space angular impulse gives, frozen axes left out.
		internal Vector3 ApplyInverseInertia (Vector3 angular) {
			Quaternion rot = transform.rotation;
			Vector3 local = Quaternion.Inverse (rot) * angular;
			local = new Vector3 (Frozen (RigidbodyConstraints.FreezeRotationX) ? 0f : local.x * inverseInertia.x,
				Frozen (RigidbodyConstraints.FreezeRotationY) ? 0f : local.y * inverseInertia.y,
				Frozen (RigidbodyConstraints.FreezeRotationZ) ? 0f : local.z * inverseInertia.z);
			return rot * local;
		}

		internal Vector3 FreezeLinear (Vector3 v) {
			return new Vector3 (Frozen (RigidbodyConstraints.FreezePositionX) ? 0f : v.x,
				Frozen (RigidbodyConstraints.FreezePositionY) ? 0f : v.y,
				Frozen (RigidbodyConstraints.FreezePositionZ) ? 0f : v.z);
		}

		Vector3 FreezeAngular (Vector3 w) {
			Quaternion rot = transform.rotation;
			Vector3 local = Quaternion.Inverse (rot) * w;
			local = new Vector3 (Frozen (RigidbodyConstraints.FreezeRotationX) ? 0f : local.x,
				Frozen (RigidbodyConstraints.FreezeRotationY) ? 0f : local.y,
				Frozen (RigidbodyConstraints.FreezeRotationZ) ? 0f : local.z);
			return rot * local;
		}

		internal Vector3 PointVelocity (Vector3 point) {
			return linearVelocity + Vector3.Cross (spin, point - transform.position);
		}

		internal void ApplyImpulseAt (Vector3 j, Vector3 point) {
			linearVelocity += FreezeLinear (j * InverseMass);
			spin += ApplyInverseInertia (Vector3.Cross (point - transform.position, j));
		}

		// One step: a pending MovePosition, then for a dynamic awake body gravity, forces, drag, limits and the move.
		internal void Integrate (float dt) {
			stepStart = transform.position;
			if (moving) {
				moving = false;
				transform.position = moveTarget;
			}
			if (isKinematic || sleeping) {
				ClearForces ();
				return;
			}
			float w = InverseMass;
			Vector3 v = linearVelocity;
			if (useGravity)
				v += Physics.gravity * dt;
			v += (force * w + acceleration) * dt + impulse * w + velocityChange;
			Vector3 av = spin + ApplyInverseInertia (torque * dt + angularImpulse) + angularAcceleration * dt + angularVelocityChange;
			ClearForces ();
			v *= Mathf.Max (0f, 1f - dt * drag);
			av *= Mathf.Max (0f, 1f - dt * angularDrag);
			if (av.magnitude > maxAngularVelocity)
				av = av.normalized * maxAngularVelocity;
			linearVelocity = FreezeLinear (v);
			spin = FreezeAngular (av);
			transform.position += linearVelocity * dt;
			float speed = spin.magnitude;
			if (speed > 0f)
				transform.rotation = Quaternion.Normalize (Quaternion.AngleAxis (speed * dt * Mathf.Rad2Deg, spin / speed) * transform.rotation);
		}

		void ClearForces () {
			force = acceleration = impulse = velocityChange = Vector3.zero;
			torque = angularAcceleration = angularImpulse = angularVelocityChange = Vector3.zero;
		}
	}
}
