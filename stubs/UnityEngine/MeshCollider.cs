// Stand-in for UnityEngine.MeshCollider: the triangles of its mesh, placed, turned and scaled by its Transform (both faces count).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class MeshCollider : Collider {
		Mesh meshValue;

		// The mesh as it was taken, and its triangles placed in the world for the Transform they were placed by.
		[NonSerialized] Mesh taken;
		[NonSerialized] Bounds takenBounds;
		[NonSerialized] Vector3[] local = new Vector3[0];
		[NonSerialized] int[] indices = new int[0];
		[NonSerialized] bool placed;
		[NonSerialized] Vector3 placedPosition;
		[NonSerialized] Quaternion placedRotation;
		[NonSerialized] Vector3 placedScale;
		[NonSerialized] readonly List<Triangle> triangles = new List<Triangle> ();
		[NonSerialized] Bounds world;
		[NonSerialized] readonly List<Triangle> nearby = new List<Triangle> ();

		sealed class Triangle {
			internal Vector3 a, b, c, normal, min, max;
		}

		public Mesh sharedMesh {
			get { return meshValue; }
			set { meshValue = value; }
		}

		void Place () {
			if (meshValue != taken || (meshValue != null && (meshValue.bounds.center != takenBounds.center || meshValue.bounds.size != takenBounds.size))) {
				taken = meshValue;
				takenBounds = meshValue != null ? meshValue.bounds : new Bounds ();
				local = meshValue != null ? meshValue.vertices : new Vector3[0];
				indices = meshValue != null ? meshValue.triangles : new int[0];
				placed = false;
			}
			Transform t = transform;
			Vector3 position = t.position, scale = t.lossyScale;
			Quaternion rotation = t.rotation;
			if (placed && position.Equals (placedPosition) && rotation.Equals (placedRotation) && scale.Equals (placedScale))
				return;
			placed = true;
			placedPosition = position;
			placedRotation = rotation;
			placedScale = scale;
			var points = new Vector3[local.Length];
			for (int i = 0; i < local.Length; i++)
				points[i] = t.TransformPoint (local[i]);
			triangles.Clear ();
			world = new Bounds (position, Vector3.zero);
			for (int i = 0; i < points.Length; i++)
				world = i == 0 ? new Bounds (points[0], Vector3.zero) : Grow (world, points[i]);
			for (int i = 0; i + 2 < indices.Length; i += 3) {
				Vector3 a = points[indices[i]], b = points[indices[i + 1]], c = points[indices[i + 2]];
				Vector3 n = Vector3.Cross (b - a, c - a);
				float area = n.magnitude;
				// Flattened triangles (a wave scaled to nothing) have no face.
				if (area < 1e-9f)
					continue;
				triangles.Add (new Triangle { a = a, b = b, c = c, normal = n / area, min = Vector3.Min (a, Vector3.Min (b, c)), max = Vector3.Max (a, Vector3.Max (b, c)) });
			}
		}

		static Bounds Grow (Bounds b, Vector3 p) {
			b.Encapsulate (p);
			return b;
		}

		internal override Bounds WorldBounds () {
			Place ();
			return world;
		}

		// On a body the mesh is fitted as a box around its bounds.
		internal override void Segment (out Vector3 a, out Vector3 b, out float r) {
			Place ();
			Vector3 e = Geometry.Abs (Vector3.Scale (takenBounds.size, transform.lossyScale)) * 0.5f;
			Geometry.BoxSegment (transform.TransformPoint (takenBounds.center), transform.rotation, e, out a, out b, out r);
		}

		internal override bool Raycast (Vector3 origin, Vector3 direction, float maxDistance, out float distance, out Vector3 normal) {
			Place ();
			distance = maxDistance;
			normal = Vector3.zero;
			bool hit = false;
			foreach (Triangle tri in triangles)
				if (Geometry.RayTriangle (origin, direction, tri.a, tri.b, tri.c, out float t) && t <= distance) {
					distance = t;
					normal = Vector3.Dot (tri.normal, direction) > 0f ? -tri.normal : tri.normal;
					hit = true;
				}
			return hit;
		}

		internal override void Prepare (Bounds region) {
			Place ();
			nearby.Clear ();
			Vector3 lo = region.min, hi = region.max;
			foreach (Triangle tri in triangles)
				if (tri.min.x <= hi.x && tri.max.x >= lo.x && tri.min.y <= hi.y && tri.max.y >= lo.y && tri.min.z <= hi.z && tri.max.z >= lo.z)
					nearby.Add (tri);
		}

		// The deepest triangle. A sphere whose centre went through a face this step is pushed back to the side it came from.
		internal override bool SphereContact (Vector3 p, float r, Vector3 from, out float depth, out Vector3 normal, out Vector3 point) {
			depth = float.NegativeInfinity;
			normal = Vector3.up;
			point = p;
			foreach (Triangle tri in nearby) {
				Vector3 q = Geometry.ClosestOnTriangle (p, tri.a, tri.b, tri.c);
				float now = Vector3.Dot (p - tri.a, tri.normal), before = Vector3.Dot (from - tri.a, tri.normal);
				float side = before > 0f || (before == 0f && now >= 0f) ? 1f : -1f;
				Vector3 diff = p - q;
				float dist = diff.magnitude;
				float d;
				Vector3 n;
				if (now * side < 0f && Through (from, p, before, now, tri)) {
					d = r + Mathf.Abs (now);
					n = tri.normal * side;
				} else {
					d = r - dist;
					n = dist > 1e-6f ? diff / dist : tri.normal * side;
				}
				if (d > depth) {
					depth = d;
					normal = n;
					point = q;
				}
			}
			return depth > -Physics.contactOffset;
		}

		// Whether the centre's path went through the triangle itself, not only through its plane (as
		// it does past the triangle's edge, going over a crest).
		static bool Through (Vector3 from, Vector3 to, float before, float now, Triangle tri) {
			Vector3 c = Vector3.Lerp (from, to, before / (before - now));
			return (Geometry.ClosestOnTriangle (c, tri.a, tri.b, tri.c) - c).sqrMagnitude < 1e-5f;
		}
	}
}
