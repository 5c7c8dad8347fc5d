// Stand-in for the Unity engine's UI (UnityEngine.UI.Scrollbar): value (snapped to numberOfSteps
// when more than 1), size (0..1), direction and onValueChanged fired when the value changes; the
// handle RectTransform's anchors follow value and size. ScrollRect keeps an assigned scrollbar in
// step with its normalized position.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Drag input and the property setters all go through Set, which moves the handle's anchors and
    /// notifies listeners; value itself is never clamped, though the handle's placement is. A stub
    /// of Unity's Scrollbar.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction
        {
            LeftToRight,
            RightToLeft,
            BottomToTop,
            TopToBottom
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [Range(0f, 1f)] [SerializeField] private float m_Value;
        [Range(0f, 1f)] [SerializeField] private float m_Size = 0.2f;
        [Range(0, 11)] [SerializeField] private int m_NumberOfSteps;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        private RectTransform m_ContainerRect;
        private Vector2 m_Offset = Vector2.zero;

        protected Scrollbar() { }

        public RectTransform handleRect
        {
            get { return m_HandleRect; }
            set { if (UISetPropertyUtility.SetClass(ref m_HandleRect, value)) { UpdateCachedReferences(); UpdateVisuals(); } }
        }

        public Direction direction
        {
            get { return m_Direction; }
            set { if (UISetPropertyUtility.SetStruct(ref m_Direction, value)) UpdateVisuals(); }
        }

        /// <summary>0..1 position of the handle (not clamped, so elastic scrolling can pass the ends), snapped to the steps.</summary>
        public float value
        {
            get
            {
                float val = m_Value;
                if (m_NumberOfSteps > 1) val = Mathf.Round(val * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                return val;
            }
            set { Set(value); }
        }

        public virtual void SetValueWithoutNotify(float input)
        {
            Set(input, false);
        }

        public float size
        {
            get { return m_Size; }
            set { if (UISetPropertyUtility.SetStruct(ref m_Size, Mathf.Clamp01(value))) UpdateVisuals(); }
        }

        public int numberOfSteps
        {
            get { return m_NumberOfSteps; }
            set { if (UISetPropertyUtility.SetStruct(ref m_NumberOfSteps, value)) { Set(m_Value); UpdateVisuals(); } }
        }

        public ScrollEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateCachedReferences();
            Set(m_Value, false);
            UpdateVisuals();
        }

        private void UpdateCachedReferences()
        {
            if (m_HandleRect && m_HandleRect.parent != null)
                m_ContainerRect = m_HandleRect.parent.GetComponent<RectTransform>();
            else
                m_ContainerRect = null;
        }

        private void Set(float input, bool sendCallback = true)
        {
            float currentValue = m_Value;
            m_Value = input;
            if (currentValue == value) return;
            UpdateVisuals();
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            if (!IsActive()) return;
            UpdateVisuals();
        }

        private int axis => (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1;
        private bool reverseValue => m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom;

        private void UpdateVisuals()
        {
            if (m_ContainerRect == null) return;
            Vector2 anchorMin = Vector2.zero;
            Vector2 anchorMax = Vector2.one;
            float movement = Mathf.Clamp01(value) * (1 - size);
            if (reverseValue)
            {
                anchorMin[axis] = 1 - movement - size;
                anchorMax[axis] = 1 - movement;
            }
            else
            {
                anchorMin[axis] = movement;
                anchorMax[axis] = movement + size;
            }
            m_HandleRect.anchorMin = anchorMin;
            m_HandleRect.anchorMax = anchorMax;
        }

        private void UpdateDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || m_ContainerRect == null) return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(m_ContainerRect, eventData.position, eventData.pressEventCamera, out localCursor)) return;
            Vector2 handleCenterRelativeToContainerCorner = localCursor - m_Offset - m_ContainerRect.rect.position;
            Vector2 handleCorner = handleCenterRelativeToContainerCorner - (m_HandleRect.rect.size - m_HandleRect.sizeDelta) * 0.5f;
            float parentSize = axis == 0 ? m_ContainerRect.rect.width : m_ContainerRect.rect.height;
            float remainingSize = parentSize * (1 - size);
            if (remainingSize <= 0) return;
            switch (m_Direction)
            {
                case Direction.LeftToRight: Set(Mathf.Clamp01(handleCorner.x / remainingSize)); break;
                case Direction.RightToLeft: Set(Mathf.Clamp01(1f - (handleCorner.x / remainingSize))); break;
                case Direction.BottomToTop: Set(Mathf.Clamp01(handleCorner.y / remainingSize)); break;
                case Direction.TopToBottom: Set(Mathf.Clamp01(1f - (handleCorner.y / remainingSize))); break;
            }
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData) || m_ContainerRect == null) return;
            m_Offset = Vector2.zero;
            if (RectTransformUtility.RectangleContainsScreenPoint(m_HandleRect, eventData.position, eventData.enterEventCamera))
            {
                Vector2 localMousePos;
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_HandleRect, eventData.position, eventData.pressEventCamera, out localMousePos))
                    m_Offset = localMousePos - m_HandleRect.rect.center;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            if (m_ContainerRect != null) UpdateDrag(eventData);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            // Unlike Unity's Scrollbar, this stub only forwards the press to Selectable: Unity
            // also starts a repeating step that moves the value toward a press made outside the
            // handle, so here such a press leaves the value unchanged.
            base.OnPointerDown(eventData);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }
}
