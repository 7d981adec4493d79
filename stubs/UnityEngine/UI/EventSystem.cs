// Stand-in for UnityEngine.EventSystems: the event system, pointer event data, raycast results and the pointer handler interfaces.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive () {
			return enabled && gameObject.activeInHierarchy;
		}
	}

	public interface IEventSystemHandler {
	}

	public interface IPointerClickHandler : IEventSystemHandler {
		void OnPointerClick (PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler {
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler {
		void OnPointerUp (PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler {
		void OnPointerEnter (PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler {
		void OnPointerExit (PointerEventData eventData);
	}

	public struct RaycastResult {
		public GameObject gameObject;
	}

	public class PointerEventData {
		public Vector2 position;
		public RaycastResult pointerCurrentRaycast;

		/// <summary>
		/// The event system passed in is dropped in this stub, whereas Unity's event data keeps a
		/// reference to it.
		/// </summary>
		public PointerEventData (EventSystem eventSystem) {
		}
	}

	public class EventSystem : UIBehaviour {
		static readonly List<EventSystem> systems = new List<EventSystem> ();

		public static EventSystem current => systems.Count > 0 ? systems[0] : null;

		void OnEnable () {
			systems.Add (this);
		}

		void OnDisable () {
			systems.Remove (this);
		}

		// The UI under the pointer, top-most first: active, enabled raycast-target graphics in a
		// Canvas, not under a CanvasGroup that lets rays through, whose rect holds the point.
		public void RaycastAll (PointerEventData eventData, List<RaycastResult> raycastResults) {
			raycastResults.Clear ();
			Graphic.all.RemoveAll (g => g.destroyed);
			// Unlike Unity, this stub tests every Graphic directly instead of asking each enabled
			// raycaster. Unity gives no UI hits for a canvas without a GraphicRaycaster, and it
			// can also hit physics objects. This stub also ignores cameras, and it orders hits by
			// hierarchy alone, not by canvas sorting layer or sortingOrder.
			var hits = new List<Graphic> ();
			foreach (Graphic g in Graphic.all)
				if (g.raycastTarget && g.IsActive () && g.GetComponentInParent<Canvas> () != null && !Blocked (g.transform) && Contains (g.rectTransform, eventData.position))
					hits.Add (g);
			hits.Sort ((a, b) => CompareDrawOrder (b.transform, a.transform));
			foreach (Graphic g in hits)
				raycastResults.Add (new RaycastResult { gameObject = g.gameObject });
		}

		static bool Blocked (Transform t) {
			for (; t != null; t = t.parent) {
				CanvasGroup group = t.gameObject.GetComponent<CanvasGroup> ();
				if (group != null && group.enabled && !group.blocksRaycasts)
					return true;
			}
			return false;
		}

		static bool Contains (RectTransform rect, Vector2 screenPoint) {
			return rect != null && RectTransformUtility.ScreenPointToLocalPointInRectangle (rect, screenPoint, null, out Vector2 local) && rect.rect.Contains (local);
		}

		// Drawing follows the hierarchy: later roots and later siblings are drawn over earlier ones.
		static int CompareDrawOrder (Transform a, Transform b) {
			List<int> pa = Path (a), pb = Path (b);
			for (int i = 0; i < pa.Count && i < pb.Count; i++)
				if (pa[i] != pb[i])
					return pa[i].CompareTo (pb[i]);
			return pa.Count.CompareTo (pb.Count);
		}

		static List<int> Path (Transform t) {
			var path = new List<int> ();
			for (; t != null; t = t.parent)
				path.Insert (0, t.GetSiblingIndex ());
			return path;
		}
	}
}
