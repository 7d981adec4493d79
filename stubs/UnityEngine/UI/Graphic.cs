// Stand-in for UnityEngine.UI.Graphic, VertexHelper and UIVertex: a UI element's colour, rect and mesh, passed through its mesh effects.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		// Every graphic made, for the event system's raycast.
		internal static readonly List<Graphic> all = new List<Graphic> ();

		[SerializeField]
		Color m_Color = Color.white;

		public bool raycastTarget = true;

		// The mesh last built: the rect's quad after the object's mesh effects.
		[NonSerialized]
		internal List<UIVertex> mesh = new List<UIVertex> ();

		protected Graphic () {
			all.Add (this);
		}

		public virtual Color color {
			get { return m_Color; }
			set {
				if (m_Color == value)
					return;
				m_Color = value;
				SetVerticesDirty ();
			}
		}

		public RectTransform rectTransform => transform as RectTransform;

		void OnEnable () {
			SetVerticesDirty ();
		}

		// Rebuilds the mesh at once: a quad over the rect in the graphic's colour, then the
		// ModifyMesh of every mesh effect on the object, in component order.
		public virtual void SetVerticesDirty () {
			if (!IsActive ())
				return;
			var vh = new VertexHelper ();
			RectTransform rt = rectTransform;
			vh.AddQuad (rt != null ? rt.rect : new Rect (0f, 0f, 0f, 0f), color);
			foreach (Component c in gameObject.components.ToArray ())
				if (c is BaseMeshEffect effect && !c.destroyed)
					effect.ModifyMesh (vh);
			vh.GetUIVertexStream (mesh);
		}
	}

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
	}

	// A mesh as vertices and triangle indices.
	public class VertexHelper {
		readonly List<UIVertex> vertices = new List<UIVertex> ();
		readonly List<int> indices = new List<int> ();

		public void Clear () {
			vertices.Clear ();
			indices.Clear ();
		}

		// The triangles as a list of three vertices each.
		public void GetUIVertexStream (List<UIVertex> stream) {
			stream.Clear ();
			foreach (int i in indices)
				stream.Add (vertices[i]);
		}

		public void AddUIVertexTriangleStream (List<UIVertex> verts) {
			int start = vertices.Count;
			vertices.AddRange (verts);
			for (int i = 0; i < verts.Count; i++)
				indices.Add (start + i);
		}

		internal void AddQuad (Rect r, Color32 color) {
			int start = vertices.Count;
			foreach (Vector2 p in new[] { r.min, new Vector2 (r.xMin, r.yMax), r.max, new Vector2 (r.xMax, r.yMin) })
				vertices.Add (new UIVertex { position = p, color = color });
			foreach (int i in new[] { 0, 1, 2, 2, 3, 0 })
				indices.Add (start + i);
		}
	}
}
