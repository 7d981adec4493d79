// Stand-in for UnityEngine.UI.BaseMeshEffect, Shadow and Outline: components that change a graphic's mesh when it is built.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class BaseMeshEffect : UIBehaviour {
		protected Graphic graphic => GetComponent<Graphic> ();

		void OnEnable () {
			if (graphic != null)
				graphic.SetVerticesDirty ();
		}

		void OnDisable () {
			if (graphic != null)
				graphic.SetVerticesDirty ();
		}

		public abstract void ModifyMesh (VertexHelper vh);
	}

	// Draws the graphic's triangles again, offset and in the shadow colour, behind the graphic.
	public class Shadow : BaseMeshEffect {
		[SerializeField]
		Color m_EffectColor = new Color (0f, 0f, 0f, 0.5f);

		[SerializeField]
		Vector2 m_EffectDistance = new Vector2 (1f, -1f);

		[SerializeField]
		bool m_UseGraphicAlpha = true;

		public Vector2 effectDistance {
			get { return m_EffectDistance; }
			set {
				if (m_EffectDistance == value)
					return;
				m_EffectDistance = value;
				if (graphic != null)
					graphic.SetVerticesDirty ();
			}
		}

		public override void ModifyMesh (VertexHelper vh) {
			if (!IsActive ())
				return;
			var verts = new List<UIVertex> ();
			vh.GetUIVertexStream (verts);
			var result = new List<UIVertex> ();
			foreach (Vector2 offset in Offsets ())
				foreach (UIVertex v in verts)
					result.Add (Offset (v, offset));
			result.AddRange (verts);
			vh.Clear ();
			vh.AddUIVertexTriangleStream (result);
		}

		internal virtual Vector2[] Offsets () {
			return new[] { m_EffectDistance };
		}

		UIVertex Offset (UIVertex v, Vector2 offset) {
			Color32 c = m_EffectColor;
			if (m_UseGraphicAlpha)
				c.a = (byte)(c.a * v.color.a / 255);
			v.position += (Vector3)offset;
			v.color = c;
			return v;
		}
	}

	// A shadow on all four diagonal sides.
	public class Outline : Shadow {
		internal override Vector2[] Offsets () {
			Vector2 d = effectDistance;
			return new[] { d, new Vector2 (d.x, -d.y), new Vector2 (-d.x, d.y), -d };
		}
	}
}
