// Stand-in for UnityEngine.Canvas and CanvasGroup: the root a UI is drawn in, and a group that fades and blocks a UI branch.
namespace UnityEngine {
	public sealed class Canvas : Behaviour {
		public float scaleFactor = 1f;
		public int sortingOrder;
		public Camera worldCamera;
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}
