// Stand-in for UnityEngine.UI.HorizontalLayoutGroup: lays its active children out in a row, placed in its rect by childAlignment.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class HorizontalLayoutGroup : UIBehaviour {
		[SerializeField]
		TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public TextAnchor childAlignment {
			get { return m_ChildAlignment; }
			set { m_ChildAlignment = value; }
		}

		// Each child keeps its own size; the row sits left, centre or right, and each child top,
		// middle or bottom, by the alignment.
		void LateUpdate () {
			var area = ((RectTransform)transform).rect;
			var row = new List<RectTransform> ();
			float width = 0f;
			foreach (Transform child in transform)
				if (child is RectTransform rt && child.gameObject.activeSelf) {
					row.Add (rt);
					width += rt.rect.width;
				}
			int column = (int)m_ChildAlignment % 3;
			int line = (int)m_ChildAlignment / 3;
			float x = area.xMin + (area.width - width) * column / 2f;
			foreach (RectTransform rt in row) {
				Rect r = rt.rect;
				float y = area.yMax - r.height - (area.height - r.height) * line / 2f;
				rt.localPosition = new Vector3 (x - r.xMin, y - r.yMin, rt.localPosition.z);
				x += r.width;
			}
		}
	}
}
