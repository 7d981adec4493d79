// Stand-in for UnityEngine.Physics: gravity, raycasts against the colliders, ignored pairs, and the fixed step that moves bodies, keeps them out of what they touch and sends the collision and trigger messages.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Physics {
		// Every layer but "Ignore Raycast".
		const int DefaultRaycastLayers = ~(1 << 2);
		// Shapes this close count as touching.
		internal const float contactOffset = 0.01f;

		internal static readonly List<Collider> colliders = new List<Collider> ();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody> ();
		static readonly HashSet<long> ignored = new HashSet<long> ();
		static Dictionary<long, Pair> touching = new Dictionary<long, Pair> ();

		public static Vector3 gravity { get; set; } = new Vector3 (0f, -9.81f, 0f);

		// A pair of colliders that touch: self moves with a body, other may not. normal points from other to self.
		sealed class Pair {
			internal Collider self, other;
			internal bool trigger;
			// Kept from an earlier step while nothing in it moves (sleeping bodies).
			internal bool resting;
			internal Vector3 relativeVelocity, normal;
			internal List<Vector3> points = new List<Vector3> ();
		}

		struct Touch {
			internal float depth;
			internal Vector3 normal, point;
			internal List<Vector3> points;
		}

		static long Key (Collider a, Collider b) {
			long x = (uint)a.GetInstanceID (), y = (uint)b.GetInstanceID ();
			return x < y ? (x << 32) | y : (y << 32) | x;
		}

		public static void IgnoreCollision (Collider collider1, Collider collider2) {
			IgnoreCollision (collider1, collider2, true);
		}

		public static void IgnoreCollision (Collider collider1, Collider collider2, bool ignore) {
			if (ignore)
				ignored.Add (Key (collider1, collider2));
			else
				ignored.Remove (Key (collider1, collider2));
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) {
			return Cast (origin, direction, maxDistance, DefaultRaycastLayers, out RaycastHit hit);
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			return Cast (origin, direction, maxDistance, layerMask, out hitInfo);
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo) {
			return Cast (ray.origin, ray.direction, float.PositiveInfinity, DefaultRaycastLayers, out hitInfo);
		}

		// The nearest live collider on the mask along the ray; triggers count.
		static bool Cast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit) {
			hit = default (RaycastHit);
			float length = direction.magnitude;
			if (length < 1e-12f)
				return false;
			Vector3 dir = direction / length;
			var ray = new Ray (origin, dir);
			float best = maxDistance;
			bool found = false;
			for (int i = 0; i < colliders.Count; i++) {
				Collider c = colliders[i];
				if (((1 << c.gameObject.layer) & layerMask) == 0 || !c.Live)
					continue;
				if (!c.WorldBounds ().IntersectRay (ray, out float enter) || enter > best)
					continue;
				if (c.Raycast (origin, dir, best, out float distance, out _) && distance <= best) {
					best = distance;
					hit = new RaycastHit (origin + dir * distance, distance, c);
					found = true;
				}
			}
			return found;
		}

		// One fixed step: bodies move, then each body's colliders meet the others, then the messages go out.
		internal static void Simulate (float step) {
			colliders.RemoveAll (c => c.destroyed);
			bodies.RemoveAll (b => b.destroyed);
			foreach (Rigidbody rb in bodies)
				rb.colliders.Clear ();
			var live = new List<Collider> ();
			foreach (Collider c in colliders) {
				c.body = null;
				if (!c.Live)
					continue;
				Rigidbody rb = c.attachedRigidbody;
				if (rb != null && rb.Valid) {
					c.body = rb;
					rb.colliders.Add (c);
				}
				live.Add (c);
			}
			foreach (Rigidbody rb in bodies.ToArray ())
				if (rb.Valid) {
					rb.ComputeInertia ();
					rb.Integrate (step);
				}

			foreach (Collider c in live)
				c.stepBounds = c.WorldBounds ();
			var now = new Dictionary<long, Pair> ();
			var seen = new HashSet<long> ();
			foreach (Rigidbody rb in bodies.ToArray ()) {
				if (!rb.Valid)
					continue;
				foreach (Collider self in rb.colliders) {
					// Bodies pushed apart earlier in this step may have moved a little from their boxes.
					Bounds sb = self.WorldBounds ();
					sb.extents += new Vector3 (0.1f, 0.1f, 0.1f);
					foreach (Collider other in live) {
						if (other.body == rb || !sb.Intersects (other.stepBounds))
							continue;
						long key = Key (self, other);
						if (!seen.Add (key) || ignored.Contains (key))
							continue;
						Pair pair = Meet (self, other, key);
						if (pair != null)
							now[key] = pair;
					}
				}
			}

			var before = touching;
			touching = now;
			foreach (var entry in new List<KeyValuePair<long, Pair>> (now)) {
				Pair pair = entry.Value;
				bool fresh = !before.ContainsKey (entry.Key);
				if (pair.trigger) {
					if (fresh)
						SendTrigger ("OnTriggerEnter", pair);
				} else if (fresh || !pair.resting) {
					SendCollision (fresh ? "OnCollisionEnter" : "OnCollisionStay", pair);
				}
			}
			foreach (var entry in before)
				if (!now.ContainsKey (entry.Key) && entry.Value.self.Live && entry.Value.other.Live && !ignored.Contains (entry.Key)) {
					Pair pair = entry.Value;
					pair.points.Clear ();
					if (pair.trigger)
						SendTrigger ("OnTriggerExit", pair);
					else
						SendCollision ("OnCollisionExit", pair);
				}
		}

		static bool Awake (Rigidbody rb) {
			return rb != null && (rb.isKinematic || !rb.IsSleeping ());
		}

		static bool Moves (Rigidbody rb) {
			return rb != null && rb.Dynamic && !rb.IsSleeping ();
		}

		// Whether two colliders touch now; for solid ones the body is pushed out and loses its speed into the surface.
		static Pair Meet (Collider self, Collider other, long key) {
			Rigidbody a = self.body, b = other.body;
			bool trigger = self.isTrigger || other.isTrigger;
			if (!trigger && !a.Dynamic && (b == null || !b.Dynamic))
				return null;
			if (!Awake (a) && !Awake (b))
				return touching.TryGetValue (key, out Pair kept) ? Rest (kept) : null;
			Touch touch = Contact (self, other);
			if (touch.points == null || (trigger && touch.depth <= 0f))
				return null;
			var pair = new Pair { self = self, other = other, trigger = trigger, normal = touch.normal, points = touch.points };
			pair.relativeVelocity = (Moves (b) ? b.velocity : Vector3.zero) - (Moves (a) ? a.velocity : Vector3.zero);
			if (trigger || touch.depth <= 0f)
				return pair;
			if (a.Dynamic && a.IsSleeping () && Moves (b))
				a.WakeUp ();
			if (b != null && b.Dynamic && b.IsSleeping () && Moves (a))
				b.WakeUp ();
			Impulse (Moves (a) ? a : null, Moves (b) ? b : null, touch.normal, touch.point);
			for (int i = 0; i < 3 && touch.points != null && touch.depth > 1e-4f; i++) {
				if (!PushApart (Moves (a) ? a : null, Moves (b) ? b : null, touch.normal * touch.depth))
					break;
				touch = Contact (self, other);
			}
			return pair;
		}

		static Pair Rest (Pair kept) {
			kept.resting = true;
			return kept;
		}

		// Moves the bodies apart by the given amount (a along it, b against it), by their inverse masses.
		static bool PushApart (Rigidbody a, Rigidbody b, Vector3 amount) {
			float wa = a != null ? a.InverseMass : 0f, wb = b != null ? b.InverseMass : 0f;
			if (wa + wb <= 0f)
				return false;
			if (a != null)
				a.transform.position += a.FreezeLinear (amount * (wa / (wa + wb)));
			if (b != null)
				b.transform.position -= b.FreezeLinear (amount * (wb / (wa + wb)));
			return true;
		}

		// Takes away the speed at which the bodies go into each other at the contact point (no bounce).
		static void Impulse (Rigidbody a, Rigidbody b, Vector3 n, Vector3 point) {
			Vector3 va = a != null ? a.PointVelocity (point) : Vector3.zero;
			Vector3 vb = b != null ? b.PointVelocity (point) : Vector3.zero;
			float approach = Vector3.Dot (va - vb, n);
			if (approach >= 0f)
				return;
			float k = Resistance (a, n, point) + Resistance (b, n, point);
			if (k <= 0f)
				return;
			Vector3 j = n * (-approach / k);
			if (a != null)
				a.ApplyImpulseAt (j, point);
			if (b != null)
				b.ApplyImpulseAt (-j, point);
		}

		static float Resistance (Rigidbody rb, Vector3 n, Vector3 point) {
			if (rb == null)
				return 0f;
			Vector3 r = point - rb.transform.position;
			return Vector3.Dot (n, rb.FreezeLinear (n)) * rb.InverseMass + Vector3.Dot (n, Vector3.Cross (rb.ApplyInverseInertia (Vector3.Cross (r, n)), r));
		}

		// A round shape meets the other as spheres along its segment; boxes and meshes on bodies are fitted as segments.
		static Touch Contact (Collider self, Collider other) {
			if (!self.Round && other.Round) {
				Touch t = Sample (other, self);
				t.normal = -t.normal;
				return t;
			}
			return Sample (self, other);
		}

		// Spheres along a's segment against b: the deepest overlap, and normal and point weighted by depth.
		static Touch Sample (Collider a, Collider b) {
			a.Segment (out Vector3 p0, out Vector3 p1, out float r);
			Bounds region = Geometry.SegmentBounds (p0, p1, r + contactOffset);
			b.Prepare (region);
			Vector3 moved = a.body != null ? a.body.transform.position - a.body.stepStart : Vector3.zero;
			float length = (p1 - p0).magnitude;
			int count = length < 1e-5f ? 1 : Mathf.Min (9, Mathf.CeilToInt (length / Mathf.Max (r * 0.5f, 1e-3f)) + 1);
			var touch = new Touch { depth = float.NegativeInfinity };
			Vector3 normalSum = Vector3.zero, pointSum = Vector3.zero, deepest = Vector3.up;
			float weightSum = 0f;
			var found = new List<KeyValuePair<float, Vector3>> ();
			for (int i = 0; i < count; i++) {
				Vector3 p = count == 1 ? p0 : Vector3.Lerp (p0, p1, i / (float)(count - 1));
				if (!b.SphereContact (p, r, p - moved, out float depth, out Vector3 normal, out Vector3 point))
					continue;
				float w = depth + contactOffset;
				normalSum += normal * w;
				pointSum += point * w;
				weightSum += w;
				found.Add (new KeyValuePair<float, Vector3> (depth, point));
				if (depth > touch.depth) {
					touch.depth = depth;
					deepest = normal;
				}
			}
			if (found.Count == 0)
				return touch;
			touch.normal = normalSum.magnitude > 1e-6f ? normalSum.normalized : deepest;
			touch.point = pointSum / weightSum;
			found.Sort ((x, y) => y.Key.CompareTo (x.Key));
			touch.points = new List<Vector3> ();
			for (int i = 0; i < found.Count && i < 4; i++)
				touch.points.Add (found[i].Value);
			return touch;
		}

		// Each collider's object (and its body's object, when that is another) hears about the other.
		static void SendCollision (string message, Pair pair) {
			Tell (pair.self, message, Describe (pair.other, pair.relativeVelocity, pair.points, pair.normal));
			Tell (pair.other, message, Describe (pair.self, -pair.relativeVelocity, pair.points, -pair.normal));
		}

		static Collision Describe (Collider other, Vector3 relative, List<Vector3> points, Vector3 normal) {
			var contacts = new ContactPoint[points.Count];
			for (int i = 0; i < contacts.Length; i++)
				contacts[i] = new ContactPoint (points[i], normal);
			return new Collision (other, other.body, relative, contacts);
		}

		static void SendTrigger (string message, Pair pair) {
			Tell (pair.self, message, pair.other);
			Tell (pair.other, message, pair.self);
		}

		static void Tell (Collider c, string message, object argument) {
			if (c.destroyed)
				return;
			GameObject go = c.gameObject;
			go.SendMessageToAll (message, argument);
			if (c.body != null && c.body.gameObject != go)
				c.body.gameObject.SendMessageToAll (message, argument);
		}
	}
}
