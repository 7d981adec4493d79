// The host's side of the UI stand-in (not Unity API): a click on a named UI object, as a touch on it would send.
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
	public static partial class Host {
		// Pointer down, up and click to the object's handlers (a Button invokes onClick from its
		// click, a Toggle flips), when the object is active, no CanvasGroup on it or above turns
		// interaction or raycasts off, and its Selectable, if any, is interactable.
		public static bool Click (GameObject target) {
			if (target == null || !target.activeInHierarchy)
				return false;
			for (Transform t = target.transform; t != null; t = t.parent) {
				CanvasGroup group = t.gameObject.GetComponent<CanvasGroup> ();
				if (group != null && group.enabled && (!group.interactable || !group.blocksRaycasts))
					return false;
			}
			Selectable selectable = target.GetComponent<Selectable> ();
			if (selectable != null && !selectable.interactable)
				return false;
			Vector3 centre = target.transform is RectTransform rt ? rt.TransformPoint (rt.rect.center) : target.transform.position;
			var data = new PointerEventData (EventSystem.current) {
				position = RectTransformUtility.WorldToScreen (centre),
				pointerCurrentRaycast = new RaycastResult { gameObject = target }
			};
			Send<IPointerDownHandler> (target, h => h.OnPointerDown (data));
			Send<IPointerUpHandler> (target, h => h.OnPointerUp (data));
			Send<IPointerClickHandler> (target, h => h.OnPointerClick (data));
			return true;
		}

		// To each enabled handler on the object; what a handler throws is logged, as the engine does.
		static void Send<T> (GameObject target, Action<T> send) {
			foreach (Component c in target.components.ToArray ())
				if (c is T handler && !c.destroyed && (!(c is Behaviour b) || b.enabled) && target.activeInHierarchy)
					try {
						send (handler);
					} catch (Exception e) {
						Debug.LogException (e);
					}
		}
	}
}
