// Stand-in for UnityEngine.UI.Slider: a value kept within minValue..maxValue that reports each change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Slider : Selectable {
		[Serializable]
		public class SliderEvent : UnityEvent<float> {
		}

		[SerializeField]
		float m_MinValue;

		[SerializeField]
		float m_MaxValue = 1f;

		[SerializeField]
		float m_Value;

		[SerializeField]
		SliderEvent m_OnValueChanged = new SliderEvent ();

		public SliderEvent onValueChanged => m_OnValueChanged;

		public float minValue {
			get { return m_MinValue; }
			set {
				m_MinValue = value;
				Set (m_Value);
			}
		}

		public float maxValue {
			get { return m_MaxValue; }
			set {
				m_MaxValue = value;
				Set (m_Value);
			}
		}

		public float value {
			get { return m_Value; }
			set { Set (value); }
		}

		/// <summary>
		/// This stub only clamps and reports the value. Unity's Slider also rounds it when
		/// wholeNumbers is set and moves its fill and handle.
		/// </summary>
		void Set (float input) {
			float newValue = Mathf.Clamp (input, m_MinValue, m_MaxValue);
			if (m_Value == newValue)
				return;
			m_Value = newValue;
			m_OnValueChanged.Invoke (newValue);
		}
	}
}
