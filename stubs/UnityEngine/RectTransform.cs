// Stand-in for UnityEngine.RectTransform: a UI transform placed by anchors, pivot and size within its parent's rect.
namespace UnityEngine {
	public sealed class RectTransform : Transform {
		/// <summary>
		/// These are fields here, so code that sets one component of them compiles. In Unity they
		/// are properties, so that is an error.
		/// </summary>
		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2 (0.5f, 0.5f);
		public Vector2 pivot = new Vector2 (0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2 (100f, 100f);

		static Vector2 Scale (Vector2 a, Vector2 b) {
			return new Vector2 (a.x * b.x, a.y * b.y);
		}

		Rect ParentRect => parent is RectTransform p ? p.rect : new Rect (-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);

		// The point in the parent that anchoredPosition is measured from.
		Vector2 AnchorReference {
			get {
				Rect p = ParentRect;
				Vector2 anchor = anchorMin + Scale (anchorMax - anchorMin, pivot);
				return p.position + Scale (p.size, anchor);
			}
		}

		public Vector2 anchoredPosition {
			get { return (Vector2)localPosition - AnchorReference; }
			set {
				Vector2 p = value + AnchorReference;
				localPosition = new Vector3 (p.x, p.y, localPosition.z);
			}
		}

		public Vector3 anchoredPosition3D {
			get { Vector2 p = anchoredPosition; return new Vector3 (p.x, p.y, localPosition.z); }
			set { anchoredPosition = value; localPosition = new Vector3 (localPosition.x, localPosition.y, value.z); }
		}

		public Rect rect {
			get {
				Rect p = ParentRect;
				Vector2 size = Scale (p.size, anchorMax - anchorMin) + sizeDelta;
				return new Rect (-Scale (size, pivot), size);
			}
		}

		public Vector2 offsetMin {
			get { return anchoredPosition - Scale (sizeDelta, pivot); }
			set {
				Vector2 offset = value - offsetMin;
				Vector2 position = anchoredPosition;
				sizeDelta -= offset;
				anchoredPosition = position + Scale (offset, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax {
			get { return anchoredPosition + Scale (sizeDelta, Vector2.one - pivot); }
			set {
				Vector2 offset = value - offsetMax;
				Vector2 position = anchoredPosition;
				sizeDelta += offset;
				anchoredPosition = position + Scale (offset, pivot);
			}
		}
	}
}
