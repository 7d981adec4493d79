// Stand-in for UnityEngine.Mesh and MeshFilter: vertices, triangles and their bounds (art meshes are blank unless the host fills them).
namespace UnityEngine {
	public sealed class Mesh : Object {
		Vector3[] vertexList = new Vector3[0];
		int[] triangleList = new int[0];

		public Bounds bounds;

		// Copies in and out, as in Unity.
		public Vector3[] vertices {
			get { return (Vector3[])vertexList.Clone (); }
			set { vertexList = (Vector3[])value.Clone (); }
		}

		// Three vertex indices a triangle; setting them recalculates the bounds, as in Unity.
		public int[] triangles {
			get { return (int[])triangleList.Clone (); }
			set {
				triangleList = (int[])value.Clone ();
				RecalculateBounds ();
			}
		}

		public void RecalculateBounds () {
			if (vertexList.Length == 0) {
				bounds = new Bounds ();
				return;
			}
			var b = new Bounds (vertexList[0], Vector3.zero);
			foreach (Vector3 v in vertexList)
				b.Encapsulate (v);
			bounds = b;
		}
	}

	public class MeshFilter : Component {
		Mesh meshValue;
		// The copy this filter made for itself; a copy of the filter makes its own.
		[System.NonSerialized] Mesh ownMesh;

		public Mesh sharedMesh {
			get { return meshValue; }
			set { meshValue = value; }
		}

		// Reading it gives this filter its own copy of the shared mesh, as in Unity.
		public Mesh mesh {
			get {
				if (meshValue != null && meshValue != ownMesh) {
					ownMesh = new Mesh { name = meshValue.name + " Instance", vertices = meshValue.vertices, triangles = meshValue.triangles };
					ownMesh.bounds = meshValue.bounds;
					meshValue = ownMesh;
				}
				return meshValue;
			}
			set { meshValue = value; }
		}
	}
}
