/*
 * Drives a pointer-driven UI button that swaps between two serialized visual states and imitates a
 * physical press. Awake caches the Outline and plain Shadow effects on the background, texts and
 * images, then applies onState; RefreshState pushes the current state's sprites, colors and effect
 * toggles onto those cached components. Pointer events, gated by the static UI.interactive flag,
 * route to Click, Down, Up, Enter and Exit, which invoke onClick, play press or release clips, set
 * the Animator's Pressed bool and shift the contents toward the background shadow. The effect
 * lists must be filled by Awake before RefreshState can toggle them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Rennotra.UI
{
    public class SimpleButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
    {
        [Header("Simple Button")]
        public RectTransform contents;
        public Image iconImage;

        public Image backgroundImage;
        /// <summary>
        /// Filled once in Awake from each entry of texts; effect components added afterwards are
        /// not in the list.
        /// </summary>
        internal List<Shadow> textShadows = new List<Shadow>();
        internal List<Outline> textOutlines = new List<Outline>();
        public Text[] texts;
        internal List<Shadow> imageShadows = new List<Shadow>();
        internal List<Outline> imageOutlines = new List<Outline>();
        public Image[] images;

        [Space]
        public ButtonStateData onState;

        public ButtonStateData offState;
        /// <summary>
        /// Holds either onState or offState, set through SetState; RefreshState dereferences it, so
        /// SetState has to run first, as Awake does.
        /// </summary>
        internal ButtonStateData currentState;

        /// <summary>
        /// Only feeds the Animator's Pressed bool in PressEffects; the pointer handlers are gated
        /// by the static UI.interactive instead.
        /// </summary>
        public bool interactive = true;

        [Space]
        public bool mute;

        public AudioClip pressSound;
        public AudioClip releaseSound;

        [Header("Animation")]
        public Animator anim;

        internal Shadow backgroundShadow;
        internal Outline backgroundOutline;
        /// <summary>
        /// Shadow distance captured in Awake; UnpressEffects restores it and PressEffects shrinks
        /// from it.
        /// </summary>
        internal Vector2 backgroundShadowOffset;
        internal bool highlighted;

        /// <summary>
        /// Keeps serialized data saved under the name onClick mapped to this private field.
        /// </summary>
        [FormerlySerializedAsAttribute("onClick")]
        [SerializeField]
        private Button.ButtonClickedEvent m_OnClick = new Button.ButtonClickedEvent();

        public Button.ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        #region Unity Methods

        virtual public void Awake()
        {
            if (anim == null)
                anim = GetComponent<Animator>();

            if (backgroundImage)
            {
                if (backgroundImage)
                {
                    backgroundOutline = backgroundImage.GetComponent<Outline>();
                    // Outline derives from Shadow in Unity UI, so Outline instances are filtered
                    // out to find a plain drop shadow.
                    backgroundShadow = System.Array.Find(backgroundImage.GetComponents<Shadow>(), s => !(s is Outline));
                }

                if (backgroundShadow)
                    backgroundShadowOffset = backgroundShadow.effectDistance;
            }

            if (texts != null && texts.Length > 0)
            {
                foreach (Text t in texts)
                {
                    Outline outline = t.GetComponent<Outline>();
                    Shadow shadow = System.Array.Find(t.GetComponents<Shadow>(), s => !(s is Outline));
                    if (outline)
                        textOutlines.Add(outline);

                    if (shadow)
                        textShadows.Add(shadow);
                }
            }

            if (images != null && images.Length > 0)
            {
                foreach (Image i in images)
                {
                    Outline outline = i.GetComponent<Outline>();
                    Shadow shadow = System.Array.Find(i.GetComponents<Shadow>(), s => !(s is Outline));

                    if (outline)
                        imageOutlines.Add(outline);

                    if (shadow)
                        imageShadows.Add(shadow);
                }
            }

            // Starts every button in onState with contents and shadow at rest, whatever values the
            // serialized objects held.
            SetState(onState);
            UnpressEffects();
        }

        #endregion Unity Methods

        #region Button Methods

        virtual public void Click()
        {
            onClick.Invoke();
        }

        virtual public void Down()
        {
            PlaySound(pressSound);
            PressEffects();
        }

        virtual public void Up()
        {
            PlaySound(releaseSound);
            UnpressEffects();
        }

        virtual public void Enter()
        {
            if (!highlighted)
                Highlight();
        }

        virtual public void Exit()
        {
            if (highlighted)
                Dehighlight();

            // Leaving the button also resets the press look, so the contents spring back as soon
            // as the pointer leaves.
            UnpressEffects();
        }

        virtual public void Highlight()
        {
            highlighted = true;
        }

        virtual public void Dehighlight()
        {
            highlighted = false;
        }

        private void PressEffects()
        {
            // Pressed goes true only when this button's interactive flag is set.
            if (anim)
                anim.SetBool("Pressed", interactive);

            if (currentState != null)
            {
                if (contents && backgroundShadow && currentState.pressDownAmount > 0)
                {
                    // Moves contents toward the shadow and shrinks the shadow by the same
                    // fraction. Example: a rest distance of (4,-4) and pressDownAmount 0.5 put the
                    // contents at (2,-2) and the shadow at (2,-2). The contents offset reads the
                    // shadow's current distance, which equals the rest value only when not already
                    // pressed.
                    contents.anchoredPosition = Vector2.Lerp(Vector2.zero, backgroundShadow.effectDistance, currentState.pressDownAmount);
                    backgroundShadow.effectDistance = Vector2.Lerp(backgroundShadowOffset, Vector2.zero, currentState.pressDownAmount);
                }
            }
        }

        private void UnpressEffects()
        {
            if (anim)
                anim.SetBool("Pressed", false);

            if (currentState != null)
            {
                // Same guard as PressEffects, so a zero pressDownAmount leaves contents and shadow
                // untouched in both directions.
                if (contents && backgroundShadow && currentState.pressDownAmount > 0)
                {
                    contents.anchoredPosition = Vector2.zero;
                    backgroundShadow.effectDistance = backgroundShadowOffset;
                }
            }
        }

        #endregion Button Methods

        #region Interface Implementations

        public void OnPointerClick(PointerEventData eventData)
        {
            // Every handler returns early while the global UI.interactive flag is off, which
            // disables all SimpleButtons at once.
            if (!UI.interactive)
                return;
            Click();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!UI.interactive)
                return;
            Down();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!UI.interactive)
                return;
            Up();
        }

        public void OnPointerEnter(PointerEventData data)
        {
            if (!UI.interactive)
                return;
            Enter();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!UI.interactive)
                return;
            Exit();
        }

        #endregion Interface Implementations

        #region Methods

        virtual public void SetToggleGraphics(bool isOn)
        {
            // On maps to onState and off to offState; only the visuals change, and input stays
            // active.
            if (isOn) SetEnabled();
            else SetDisabled();
        }

        virtual public void SetDisabled()
        {
            SetState(offState);
        }

        virtual public void SetEnabled()
        {
            SetState(onState);
        }

        private void SetState(ButtonStateData targetState)
        {
            currentState = targetState;
            RefreshState();
        }

        public void RefreshState()
        {
            // A state with no sprite or background keeps whichever sprite the image already shows;
            // colors, by contrast, are always overwritten.
            if (iconImage && currentState.sprite)
                iconImage.sprite = currentState.sprite;

            if (backgroundImage)
            {
                if (currentState.background)
                    backgroundImage.sprite = currentState.background;

                if (backgroundShadow)
                    backgroundShadow.enabled = currentState.backgroundShadow;

                if (backgroundOutline)
                    backgroundOutline.enabled = currentState.backgroundOutline;
            }

            if (texts != null && texts.Length > 0)
            {
                foreach (Text t in texts)
                {
                    t.color = currentState.textColor;
                }
                // Effect toggles go to the lists cached in Awake, not to fresh component lookups.
                foreach (Outline outline in textOutlines)
                {
                    outline.enabled = currentState.textOutlines;
                }
                foreach (Shadow shadow in textShadows)
                {
                    shadow.enabled = currentState.textShadows;
                }
            }
            if (images != null && images.Length > 0)
            {
                foreach (Image i in images)
                {
                    i.color = currentState.imageColor;
                }
                foreach (Outline outline in imageOutlines)
                {
                    outline.enabled = currentState.imageOutlines;
                }
                foreach (Shadow shadow in imageShadows)
                {
                    shadow.enabled = currentState.imageShadows;
                }
            }
        }

        #endregion Methods

        private void PlaySound(AudioClip clip)
        {
            // Mute or a missing clip skips Audio.PlayClip entirely.
            if (mute || clip == null)
                return;
            Audio.PlayClip(clip);
        }

        /// <summary>
        /// Per-state visual settings edited in the inspector; RefreshState reads the sprites, the
        /// text and image colors and the effect flags, while PressEffects reads pressDownAmount.
        /// </summary>
        [System.Serializable]
        public class ButtonStateData
        {
            [Header("Images")]
            public Sprite sprite;
            public Sprite background;
            /// <summary>
            /// 0 disables the press motion; 1 moves the contents the full shadow distance and
            /// collapses the shadow.
            /// </summary>
            [Range(0f, 1f)] public float pressDownAmount;
            [Header("Colors")]
            public Color colorTint = Color.white;
            public Color textColor = Color.white;
            public Color imageColor = Color.white;
            [Header("Effects")]
            public bool backgroundShadow = true;
            public bool backgroundOutline = true;
            public bool textShadows = true;
            public bool textOutlines = true;
            public bool imageShadows = true;
            public bool imageOutlines = true;
            [Header("Animation")]
            public string animationTrigger = string.Empty;
            public string animationBoolean = string.Empty;
        }
    }
}
