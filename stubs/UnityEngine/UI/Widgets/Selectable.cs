// Stand-in for the Unity engine's UI (UnityEngine.UI.Selectable): interactable (also false when a
// CanvasGroup above is not interactable), the pointer-driven selection state (Normal,
// Highlighted, Pressed, Selected, Disabled) and the colour-tint transition, applied at once to
// the target graphic's CanvasRenderer. Keyboard/gamepad navigation is not modelled.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Graphic m_TargetGraphic;

        private bool isPointerInside { get; set; }
        private bool isPointerDown { get; set; }
        private bool hasSelection { get; set; }

        protected Selectable() { }

        public Transition transition
        {
            get { return m_Transition; }
            set { if (UISetPropertyUtility.SetStruct(ref m_Transition, value)) OnSetProperty(); }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { if (UISetPropertyUtility.SetStruct(ref m_Colors, value)) OnSetProperty(); }
        }

        public Graphic targetGraphic
        {
            get { return m_TargetGraphic; }
            set { if (UISetPropertyUtility.SetClass(ref m_TargetGraphic, value)) OnSetProperty(); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (!UISetPropertyUtility.SetStruct(ref m_Interactable, value)) return;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                OnSetProperty();
            }
        }

        /// <summary>targetGraphic as an Image.</summary>
        public Image image
        {
            get { return m_TargetGraphic as Image; }
            set { m_TargetGraphic = value; }
        }

        protected override void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        protected override void OnCanvasGroupChanged()
        {
            OnSetProperty();
        }

        /// <summary>interactable, and no enabled CanvasGroup above (up to one with ignoreParentGroups) says otherwise.</summary>
        public virtual bool IsInteractable()
        {
            return m_Interactable && ParentGroupAllowsInteraction();
        }

        private bool ParentGroupAllowsInteraction()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.interactable) return false;
                    if (group.ignoreParentGroups) return true;
                }
            }
            return true;
        }

        protected override void OnDidApplyAnimationProperties()
        {
            OnSetProperty();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (EventSystem.current && EventSystem.current.currentSelectedGameObject == gameObject) hasSelection = true;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            OnCanvasGroupChanged();
        }

        private void OnSetProperty()
        {
            DoStateTransition(currentSelectionState, false);
        }

        protected override void OnDisable()
        {
            InstantClearState();
            base.OnDisable();
        }

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (isPointerDown) return SelectionState.Pressed;
                if (hasSelection) return SelectionState.Selected;
                if (isPointerInside) return SelectionState.Highlighted;
                return SelectionState.Normal;
            }
        }

        protected virtual void InstantClearState()
        {
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = false;
            // Only ColorTint is restored here; Unity's Selectable also clears the sprite override
            // for SpriteSwap and fires the normal trigger for Animation.
            if (m_Transition == Transition.ColorTint) StartColorTween(Color.white, true);
        }

        /// <summary>Tints the target graphic with the state's colour times colorMultiplier (ColorTint only).</summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            Color tintColor;
            switch (state)
            {
                case SelectionState.Normal: tintColor = m_Colors.normalColor; break;
                case SelectionState.Highlighted: tintColor = m_Colors.highlightedColor; break;
                case SelectionState.Pressed: tintColor = m_Colors.pressedColor; break;
                case SelectionState.Selected: tintColor = m_Colors.selectedColor; break;
                case SelectionState.Disabled: tintColor = m_Colors.disabledColor; break;
                default: tintColor = Color.black; break;
            }
            // Only ColorTint has any effect in this stub. Unity's Selectable also sets the image's
            // override sprite for SpriteSwap and sets the state's animator trigger for Animation.
            if (m_Transition == Transition.ColorTint) StartColorTween(tintColor * m_Colors.colorMultiplier, instant);
        }

        private void StartColorTween(Color targetColor, bool instant)
        {
            if (m_TargetGraphic == null) return;
            m_TargetGraphic.CrossFadeColor(targetColor, instant ? 0f : m_Colors.fadeDuration, true, true);
        }

        protected bool IsHighlighted()
        {
            if (!IsActive() || !IsInteractable()) return false;
            return isPointerInside && !isPointerDown && !hasSelection;
        }

        protected bool IsPressed()
        {
            if (!IsActive() || !IsInteractable()) return false;
            return isPointerDown;
        }

        private void EvaluateAndTransitionToSelectionState()
        {
            if (!IsActive() || !IsInteractable()) return;
            DoStateTransition(currentSelectionState, false);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            isPointerDown = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            EvaluateAndTransitionToSelectionState();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            EvaluateAndTransitionToSelectionState();
        }

        /// <summary>Makes this the EventSystem's selected object (when there is an EventSystem).</summary>
        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
