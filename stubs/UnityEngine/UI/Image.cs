// Stand-in for UnityEngine.UI.Image: a UI picture with its sprite, colour and fill amount.
namespace UnityEngine.UI {
	public class Image : Graphic {
		[SerializeField]
		Sprite m_Sprite;

		[SerializeField]
		float m_FillAmount = 1f;

		public Sprite sprite {
			get { return m_Sprite; }
			set {
				if (m_Sprite == value)
					return;
				m_Sprite = value;
				SetVerticesDirty ();
			}
		}

		public float fillAmount {
			get { return m_FillAmount; }
			set {
				value = Mathf.Clamp01 (value);
				if (m_FillAmount == value)
					return;
				m_FillAmount = value;
				SetVerticesDirty ();
			}
		}
	}
}
