// Stand-in for UnityEngine.UI.ScrollRect: a view over larger content, scrolled by a normalized position and moved on by its velocity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class ScrollRect : UIBehaviour {
		// The share of the speed left after a second of free movement (the engine's default).
		const float decelerationRate = 0.135f;

		public RectTransform content;
		public Vector2 velocity;

		// 0 shows the content's left (bottom) end, 1 its right (top) end.
		public Vector2 normalizedPosition {
			get { return new Vector2 (GetNormalized (0), GetNormalized (1)); }
			set {
				SetNormalized (value.x, 0);
				SetNormalized (value.y, 1);
			}
		}

		// The view is this object's rect; the content's corners are taken into its space.
		void Bounds (int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize) {
			var view = (RectTransform)transform;
			Rect v = view.rect;
			Rect c = content.rect;
			float min = float.MaxValue, max = float.MinValue;
			foreach (Vector2 corner in new[] { c.min, c.max }) {
				Vector3 p = view.InverseTransformPoint (content.TransformPoint (corner));
				float along = axis == 0 ? p.x : p.y;
				min = Mathf.Min (min, along);
				max = Mathf.Max (max, along);
			}
			viewMin = axis == 0 ? v.xMin : v.yMin;
			viewSize = axis == 0 ? v.width : v.height;
			contentMin = min;
			contentSize = max - min;
		}

		float GetNormalized (int axis) {
			Bounds (axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
			if (contentSize <= viewSize)
				return viewMin > contentMin ? 1f : 0f;
			return (viewMin - contentMin) / (contentSize - viewSize);
		}

		void SetNormalized (float value, int axis) {
			Bounds (axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
			float delta = viewMin - value * (contentSize - viewSize) - contentMin;
			Vector3 p = content.localPosition;
			if (axis == 0)
				p.x += delta;
			else
				p.y += delta;
			content.localPosition = p;
		}

		// Free movement: the content moves by the velocity, which slows down, and stops at either end.
		void LateUpdate () {
			if (content == null || velocity == Vector2.zero)
				return;
			float dt = Time.unscaledDeltaTime;
			for (int axis = 0; axis < 2; axis++) {
				Bounds (axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
				float speed = axis == 0 ? velocity.x : velocity.y;
				if (contentSize <= viewSize)
					speed = 0f;
				float position = GetNormalized (axis) - speed * dt / (contentSize - viewSize);
				speed *= Mathf.Pow (decelerationRate, dt);
				if (Mathf.Abs (speed) < 1f || position < 0f || position > 1f)
					speed = 0f;
				if (contentSize > viewSize)
					SetNormalized (Mathf.Clamp01 (position), axis);
				if (axis == 0)
					velocity.x = speed;
				else
					velocity.y = speed;
			}
		}
	}
}
