// Stand-in for UnityEngine.UI.Toggle: an on/off control that a click flips and that reports each change.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Toggle : Selectable, IPointerClickHandler {
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> {
		}

		[SerializeField]
		bool m_IsOn = true;

		public ToggleEvent onValueChanged = new ToggleEvent ();

		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value)
					return;
				m_IsOn = value;
				onValueChanged.Invoke (value);
			}
		}

		public virtual void OnPointerClick (PointerEventData eventData) {
			if (!IsActive () || !IsInteractable ())
				return;
			isOn = !isOn;
		}
	}
}
