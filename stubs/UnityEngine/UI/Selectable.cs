// Stand-in for UnityEngine.UI.Selectable and SpriteState: a UI control that can be made non-interactable and selected.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	[Serializable]
	public struct SpriteState {
		public Sprite pressedSprite;
	}

	public class Selectable : UIBehaviour {
		[SerializeField]
		bool m_Interactable = true;

		[SerializeField]
		SpriteState m_SpriteState;

		public bool interactable {
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public SpriteState spriteState {
			get { return m_SpriteState; }
			set { m_SpriteState = value; }
		}

		public Animator animator => GetComponent<Animator> ();

		public virtual void Select () {
		}

		// Interactable itself and under no CanvasGroup that turns interaction off.
		internal bool IsInteractable () {
			if (!m_Interactable)
				return false;
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup group = t.gameObject.GetComponent<CanvasGroup> ();
				if (group != null && group.enabled && !group.interactable)
					return false;
			}
			return true;
		}
	}
}
