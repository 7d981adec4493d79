// Stand-in for UnityEngine.Renderer and the renderers used (MeshRenderer, SpriteRenderer, LineRenderer): what they would draw with.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Renderer : Component {
		// Shared with whatever else uses them, and with copies of this renderer.
		Material[] sharedMaterials = new Material[0];
		// The instances this renderer made for itself; a copy makes its own.
		readonly HashSet<Material> instances = new HashSet<Material> ();

		public Material sharedMaterial {
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set {
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
			}
		}

		// Reading it gives this renderer its own copy of the first material, as in Unity.
		public Material material {
			get {
				if (sharedMaterials.Length == 0)
					return null;
				Own (0);
				return sharedMaterials[0];
			}
			set { sharedMaterial = value; }
		}

		// Its own copies of all its materials.
		public Material[] materials {
			get {
				for (int i = 0; i < sharedMaterials.Length; i++)
					Own (i);
				return (Material[])sharedMaterials.Clone ();
			}
		}

		void Own (int i) {
			Material m = sharedMaterials[i];
			if (m == null || instances.Contains (m))
				return;
			var copy = new Material (m) { name = m.name + " (Instance)" };
			instances.Add (copy);
			sharedMaterials[i] = copy;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer {
		Vector3[] positions = { Vector3.zero, Vector3.forward };

		public int positionCount {
			get { return positions.Length; }
			set { Array.Resize (ref positions, value); }
		}

		// Sets the line's points from the start of the array, as many as the line has.
		public void SetPositions (Vector3[] positions) {
			Array.Copy (positions, this.positions, Mathf.Min (positions.Length, this.positions.Length));
		}
	}
}
