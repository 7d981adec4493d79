// Stand-in for UnityEngine.RectTransformUtility: from a screen point to a point in a RectTransform.
namespace UnityEngine {
	public static class RectTransformUtility {
		// The screen is the world plane z = 0 centred on the origin (as a root RectTransform's parent
		// rect is, RectTransform.cs), so UI units are screen pixels; the point goes along +z onto the
		// rect's plane. Every canvas is treated so, whatever its camera.
		public static bool ScreenPointToLocalPointInRectangle (RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint) {
			localPoint = Vector2.zero;
			Vector3 normal = rect.rotation * Vector3.forward;
			float facing = Vector3.Dot (normal, Vector3.forward);
			if (Mathf.Abs (facing) < 1e-6f)
				return false;
			Vector3 origin = ScreenToWorld (screenPoint);
			float distance = Vector3.Dot (normal, rect.position - origin) / facing;
			localPoint = rect.InverseTransformPoint (origin + Vector3.forward * distance);
			return true;
		}

		internal static Vector3 ScreenToWorld (Vector2 screenPoint) {
			return new Vector3 (screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0f);
		}

		internal static Vector2 WorldToScreen (Vector3 world) {
			return new Vector2 (world.x + Screen.width / 2f, world.y + Screen.height / 2f);
		}
	}
}
