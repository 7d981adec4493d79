using UnityEngine;

namespace Rennotra.UI
{
    public class UI
    {
        public static Canvas mainCanvas;
        public static bool interactive = true;

        /// <summary>
        /// Get the Canvas in the root of the given Transform
        /// </summary>
        /// <param name="trans"></param>
        /// <returns></returns>
        public static Canvas GetParentCanvas(Transform trans)
        {
            // Returns the first Canvas found under the root, which need not be the nearest
            // enclosing one.
            return trans.root.GetComponentInChildren<Canvas>();
        }

        /// <summary>
        /// Convert World coordinates of a given RectTransform to.
        /// </summary>
        /// <param name="rect">Rect to convert</param>
        /// <param name="target">Target Transform to convert to</param>
        /// <param name="canvasRect">The Canvas ParentRect in which convert</param>
        /// <returns></returns>
        public static Vector2 WorldToCanvas(RectTransform rect, Transform target, RectTransform canvasRect, bool clampInView = false)
        {
            return WorldToCanvas(rect, target.position, canvasRect, clampInView);
        }

        /// <summary>
        /// Maps a world point through the Camera.main viewport to coordinates centred on
        /// canvasRect. Example: canvas width 1080 and viewport x 0.75 give 810 - 540 = 270.
        /// </summary>
        public static Vector2 WorldToCanvas(RectTransform rect, Vector3 target, RectTransform canvasRect, bool clampInView = false)
        {
            Vector2 sizedCoef = rect.sizeDelta * 0.5f;
            Vector2 viewportPosition = Camera.main.WorldToViewportPoint(target);
            float canvasHeight = canvasRect.sizeDelta.y;
            float canvasWidth = canvasRect.sizeDelta.x;
            Vector2 proportionalPosition = new Vector2(viewportPosition.x * canvasWidth - (canvasWidth * 0.5f), viewportPosition.y * canvasHeight - (canvasHeight * 0.5f));

            // Clamping by half of the rect's size keeps the whole rect inside the canvas, not just
            // its centre.
            if (clampInView)
            {
                proportionalPosition.x = Mathf.Clamp(proportionalPosition.x,
                    (-canvasWidth * 0.5f) + sizedCoef.x,
                    (canvasWidth * 0.5f) - sizedCoef.x);

                proportionalPosition.y = Mathf.Clamp(proportionalPosition.y,
                    (-canvasHeight * 0.5f) + sizedCoef.y,
                    (canvasHeight * 0.5f) - sizedCoef.y);
            }

            return proportionalPosition;
        }
    }
}
