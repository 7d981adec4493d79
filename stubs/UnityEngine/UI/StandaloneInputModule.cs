// Stand-in for UnityEngine.EventSystems.PointerInputModule and StandaloneInputModule: the pointer (mouse/touch) and what the UI has under it.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems {
	public abstract class PointerInputModule : UIBehaviour {
		public const int kMouseLeftId = -1;

		[NonSerialized]
		readonly Dictionary<int, PointerEventData> pointerData = new Dictionary<int, PointerEventData> ();

		protected PointerEventData GetLastPointerEventData (int id) {
			pointerData.TryGetValue (id, out PointerEventData data);
			return data;
		}

		// Each frame: where the mouse is and the top-most UI object under it.
		void Update () {
			EventSystem eventSystem = EventSystem.current;
			if (eventSystem == null)
				return;
			PointerEventData data = GetLastPointerEventData (kMouseLeftId);
			if (data == null)
				pointerData[kMouseLeftId] = data = new PointerEventData (eventSystem);
			data.position = Input.mousePosition;
			var results = new List<RaycastResult> ();
			eventSystem.RaycastAll (data, results);
			data.pointerCurrentRaycast = results.Count > 0 ? results[0] : new RaycastResult ();
		}
	}

	public class StandaloneInputModule : PointerInputModule {
	}
}
