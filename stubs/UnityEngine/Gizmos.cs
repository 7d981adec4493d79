// Stand-in for UnityEngine.Gizmos: editor-only drawing, so nothing is drawn; the colour is kept.
namespace UnityEngine {
	public static class Gizmos {
		public static Color color = Color.white;

		public static void DrawSphere (Vector3 center, float radius) {
		}

		public static void DrawCube (Vector3 center, Vector3 size) {
		}

		public static void DrawWireSphere (Vector3 center, float radius) {
		}
	}
}
