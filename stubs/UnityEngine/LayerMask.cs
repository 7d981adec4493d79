// Stands in for Unity's UnityEngine.LayerMask (a bit mask of layers, and the layer name table).
namespace UnityEngine {
	public struct LayerMask {
		// Unity's built-in layer names; the host may fill in the project's own layers.
		public static string[] layerNames = new string[32] {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null,
			null, null, null, null, null, null, null, null
		};

		int mask;

		public static implicit operator int (LayerMask mask) { return mask.mask; }
		public static implicit operator LayerMask (int intVal) { LayerMask m; m.mask = intVal; return m; }

		public static int NameToLayer (string layerName) {
			for (int i = 0; i < 32; i++)
				if (layerNames[i] == layerName) return i;
			return -1;
		}

		public static int GetMask (params string[] layerNames) {
			int m = 0;
			foreach (string n in layerNames) {
				int layer = NameToLayer(n);
				if (layer != -1) m |= 1 << layer;
			}
			return m;
		}
	}
}
