/*
 * Drives a UI fill bar from a value between 0 and 1, and also runs in edit mode. SetValue stores a
 * changed value and calls Refresh. Refresh either sets the Image fillAmount or moves the fill
 * rect's right or top edge, mapping the value between startOffset and endOffset in both cases.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rennotra.UI
{
    [ExecuteInEditMode]
    public class FillBar : MonoBehaviour
    {
        public enum Type
        {
            Fill,
            RectOffset
        }
        
        public enum Direction
        {
            Horizontal,
            Vertical
        }

		//----------------------------------------------------------------------
		// Variables
		//----------------------------------------------------------------------
        [Range( 0f, 1f )]
        public float value;

        public Type fillType;
        public Direction direction;

        public float startOffset;
        public float endOffset;

        [Header( "Transforms" )]
        public RectTransform holderRect;
        public Image        fillImage;

        //----------------------------------------------------------------------
        public void Update()
        {
        }

        //----------------------------------------------------------------------
        public void SetValue( float newValue )
        {
            // An unchanged value returns early, compared with exact float equality, so Refresh
            // runs only when the value actually changes.
            if( value == newValue )
                return;

            value = newValue;

            Refresh();
        }

        //----------------------------------------------------------------------
        public void Refresh()
        {
            // Falls back to this object's own transform. It must be a RectTransform, or the cast
            // throws.
            if( !holderRect )
                holderRect = (RectTransform)transform;

            if( !holderRect || !fillImage )
                return;

            switch( fillType )
            {
            case Type.Fill:
                // With startOffset 0.1 and endOffset 0.2, a value of 0.5 gives Lerp(0.1, 0.8, 0.5)
                // = 0.45.
                fillImage.fillAmount = Mathf.Lerp( startOffset, 1f - endOffset, value );
                break;

            case Type.RectOffset:
                var offsetMax = fillImage.rectTransform.offsetMax;

                // Only the axis in use changes. At value 0 the edge sits the holder's width or
                // height minus startOffset inward, and at 1 it sits endOffset inward. For a
                // 200-wide holder with zero offsets, 0.25 gives x = Lerp(-200, 0, 0.25) = -150.
                if( direction == Direction.Horizontal )
                    fillImage.rectTransform.offsetMax = new Vector2( Mathf.Lerp( -holderRect.rect.width  + startOffset, -endOffset, value ), offsetMax.y );
                else
                    fillImage.rectTransform.offsetMax = new Vector2( offsetMax.x, Mathf.Lerp( -holderRect.rect.height + startOffset, -endOffset, value ) );

                break;
            }
        }
        
        //----------------------------------------------------------------------
        void Reset()
        {
            // Unity calls Reset when the component is added or reset in the editor, which assigns
            // this object's RectTransform to holderRect.
            holderRect = (RectTransform)transform;
        }
    }
}
