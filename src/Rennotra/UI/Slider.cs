/*
 * Implements a draggable slider whose state is a normalized value from 0 to 1, shown through a
 * handle position, a fill size and optional formatted text. A pointer down grabs it; while
 * grabbed, LateUpdate maps the mouse position onto sliderRect every frame, clamps it, fires
 * OnValueUpdate on change and redraws, releasing once the left mouse button is no longer held.
 * valueMin and valueMax only map the normalized value to and from the displayed range.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Rennotra.UI
{
    public class Slider : MonoBehaviour, IPointerDownHandler
    {
        public enum Direction
        {
            Horizontal,
            Vertical
        }

        public Direction direction;

        [Header("Slider rects")]
        public RectTransform sliderRect;

        public RectTransform fillRect;
        public RectTransform handle;

        [Header("Value")]
        public float valueMin;

        public float valueMax = 1;

        [Range(0f, 1f)]
        public float value = 0.5f;

        public UnityEngine.UI.Text valueText;

        [Range(0, 5)]
        public int digitsAfterComa = 2;

        public string valueTextPrefix;
        public string valueTextSuffix;

        public bool interactive = true;

        /// <summary>
        /// Set by Grab and cleared by Release; LateUpdate only tracks the mouse while it is true.
        /// </summary>
        internal bool grabbed;
        /// <summary>
        /// Found lazily by Refresh, so dragging does nothing until Refresh has run, as Awake does.
        /// </summary>
        internal Canvas rootCanvas;

        #region Unity Methods

        private void Awake()
        {
            Refresh();
        }

        private void LateUpdate()
        {
            if (interactive)
            {
                if (grabbed && rootCanvas)
                {
                    float prevValue = value;
                    Vector2 newPos;
                    // The resulting point is local to sliderRect, measured from its pivot.
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(sliderRect, Input.mousePosition, rootCanvas.worldCamera, out newPos);

                    switch (direction)
                    {
                        case Direction.Horizontal:
                            // Dividing by the width and adding the pivot gives a fraction from the
                            // left edge. Example: width 200, pivot 0.5 and local x 50 give 50/200
                            // + 0.5 = 0.75.
                            value = (newPos.x / sliderRect.sizeDelta.x) + sliderRect.pivot.x;
                            break;

                        case Direction.Vertical:
                            value = (newPos.y / sliderRect.sizeDelta.y) + sliderRect.pivot.y;
                            break;
                    }

                    value = Mathf.Clamp01(value);

                    if (prevValue != value)
                        OnValueUpdate();

                    Refresh();

                    // Release is polled from the mouse button rather than taken from a pointer up
                    // event.
                    if (!Input.GetMouseButton(0))
                        Release();
                }
            }
        }

        #endregion Unity Methods

        #region Slider Methods

        private void Refresh()
        {
            if (rootCanvas == null)
                rootCanvas = UI.GetParentCanvas(transform);

            if (sliderRect && handle)
            {
                Vector2 handleAnchoredPosition = Vector2.zero;
                Vector2 fillRectSize = Vector2.zero;
                if (fillRect)
                {
                    fillRectSize = fillRect.sizeDelta;
                }

                switch (direction)
                {
                    case Direction.Horizontal:
                        // Anchoring the handle to the left-middle edge lets its x position equal
                        // the filled width directly.
                        handle.anchorMax = new Vector2(0f, 0.5f);
                        handle.anchorMin = new Vector2(0f, 0.5f);

                        // Example: width 200 and value 0.25 put the handle at x 50 and make the
                        // fill 50 wide, keeping its height.
                        handleAnchoredPosition = new Vector2(Mathf.Lerp(0, sliderRect.sizeDelta.x, value), 0f);
                        fillRectSize = new Vector2(handleAnchoredPosition.x, fillRectSize.y);
                        break;

                    case Direction.Vertical:
                        handle.anchorMax = new Vector2(0.5f, 0f);
                        handle.anchorMin = new Vector2(0.5f, 0f);

                        handleAnchoredPosition = new Vector2(0f, Mathf.Lerp(0, sliderRect.sizeDelta.y, value));
                        fillRectSize = new Vector2(fillRectSize.x, handleAnchoredPosition.y);
                        break;
                }
                handle.anchoredPosition = handleAnchoredPosition;
                if (fillRect)
                    fillRect.sizeDelta = fillRectSize;

                if (valueText)
                {
                    // digitsAfterComa picks the fixed-point format, so 2 renders 12.5 as 12.50.
                    valueText.text = valueTextPrefix + GetRangeValue().ToString("F" + digitsAfterComa.ToString()) + valueTextSuffix;
                }
            }
        }

        public virtual void OnValueUpdate() { }

        #endregion Slider Methods

        #region Public Methods

        public void SetRangeValue(float newValue)
        {
            // InverseLerp clamps to 0..1, so values outside the range pin to an end; OnValueUpdate
            // is not called here.
            value = Mathf.InverseLerp(valueMin, valueMax, newValue);
            Refresh();
        }

        public float GetRangeValue()
        {
            // Example: min 10, max 20 and value 0.25 give 12.5.
            return valueMin + value * (valueMax - valueMin);
        }

        #endregion Public Methods

        #region Virtual Methods

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (interactive)
            {
                Grab();
            }
        }

        public virtual void Grab()
        {
            if (grabbed)
                return;

            grabbed = true;
        }

        public virtual void Release()
        {
            if (!grabbed)
                return;

            grabbed = false;
        }

        #endregion Virtual Methods
    }
}
