/*
 * Adds a drop shadow to a UI graphic by duplicating its mesh. ModifyMesh reads the vertex stream,
 * scales the offset for best-fit text, optionally adjusts it by the rect's z rotation, and passes
 * it to ApplyShadow; the property setters and OnRenderObject mark the graphic's vertices dirty so
 * ModifyMesh runs again.
 */
using System.Collections.Generic;
using Rennotra.Math;
using UnityEngine;
using UnityEngine.UI;

namespace Rennotra.UI
{
    [AddComponentMenu("Rennotra/UI/Effects/Shadow", 14)]
    [RequireComponent(typeof(RectTransform))]
    public class UIShadow : BaseMeshEffect
    {
        [SerializeField]
        private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        [SerializeField]
        private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        [SerializeField]
        private bool m_UseGlobalOffset = true;

        [SerializeField]
        private bool m_UseGraphicAlpha = true;

        public Color effectColor
        {
            get
            {
                return this.m_EffectColor;
            }
            set
            {
                this.m_EffectColor = value;
                if (base.graphic != null)
                {
                    base.graphic.SetVerticesDirty();
                }
            }
        }

        public Vector2 effectDistance
        {
            get
            {
                return this.m_EffectDistance;
            }
            set
            {
                // Each axis is clamped to -600..600, and an unchanged value skips the redraw.
                if (value.x > 600f)
                {
                    value.x = 600f;
                }
                if (value.x < -600f)
                {
                    value.x = -600f;
                }
                if (value.y > 600f)
                {
                    value.y = 600f;
                }
                if (value.y < -600f)
                {
                    value.y = -600f;
                }
                if (this.m_EffectDistance == value)
                {
                    return;
                }
                this.m_EffectDistance = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        public bool useGraphicAlpha
        {
            get
            {
                return this.m_UseGraphicAlpha;
            }
            set
            {
                this.m_UseGraphicAlpha = value;
                if (this.graphic != null)
                {
                    this.graphic.SetVerticesDirty();
                }
            }
        }

        protected UIShadow()
        {
        }

        protected void ApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            // Reserves room for the doubled list so the Adds in the loop do not grow it.
            int neededCapacity = verts.Count * 2;
            if (verts.Capacity < neededCapacity)
                verts.Capacity = neededCapacity;

            for (int j = start; j < end; j++)
            {
                UIVertex uiVertex = verts[j];
                // The untouched vertex is appended at the end while the original slot becomes the
                // shadow, so shadow triangles come first in the stream and are drawn under the
                // graphic.
                verts.Add(uiVertex);
                Vector3 position = uiVertex.position;
                position.x += x;
                position.y += y;
                uiVertex.position = position;
                Color32 shadowColor = color;
                if (m_UseGraphicAlpha)
                {
                    // The byte values are multiplied as ints, scaling the shadow alpha by the
                    // vertex alpha. Example: shadow alpha 128 and vertex alpha 127 give
                    // 128*127/255 = 63.
                    shadowColor.a = (byte)(shadowColor.a * verts[j].color.a / 255);
                }
                uiVertex.color = shadowColor;
                verts[j] = uiVertex;
            }
        }

        private void OnRenderObject()
        {
            // With global offset on, the mesh is rebuilt after each render so the
            // rotation-adjusted offset follows the transform.
            if (m_UseGlobalOffset)
                this.graphic.SetVerticesDirty();
        }

        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            int neededCapacity = verts.Count * 2;
            if (verts.Capacity < neededCapacity)
                verts.Capacity = neededCapacity;

            this.ApplyShadowZeroAlloc(verts, color, start, end, x, y);
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!this.IsActive())
            {
                return;
            }

            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            Text text = GetComponent<Text>();
            float scale = 1;

            if (text && text.resizeTextForBestFit)
            {
                // Shrinks the offset in proportion to the font size that best fit chose. Example:
                // a used size of 14 with a max size of 30 gives 14/29, about 0.48.
                scale = (float)text.cachedTextGenerator.fontSizeUsedForBestFit / (float)(text.resizeTextMaxSize - 1);
            }

            float posX = effectDistance.x * scale;
            float posY = effectDistance.y * scale;
            Vector2 decal = new Vector2(posX, posY);

            if (m_UseGlobalOffset)
            {
                // Passes the offset with the negated z euler angle of this rect to
                // Math.Math.Rotate.
                decal = Math.Math.Rotate(decal, -((RectTransform)base.transform).eulerAngles.z);
            }

            int start = 0;
            // The triangle stream doubles in size; vh is cleared and refilled so the output holds
            // the shadow triangles followed by the original ones.
            this.ApplyShadow(verts, effectColor, start, verts.Count, decal.x, decal.y);

            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }
    }
}
