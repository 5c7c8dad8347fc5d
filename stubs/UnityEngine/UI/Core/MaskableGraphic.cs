// Stand-in for the Unity engine's UI (UnityEngine.UI.MaskableGraphic, IMaskable): the maskable
// switch and the culling event of graphics that masks can clip; there are no masks here, so
// clipping and masking never change anything.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public interface IMaskable
    {
        void RecalculateMasking();
    }

    public abstract class MaskableGraphic : Graphic, IMaskable, IMaterialModifier
    {
        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_Maskable = true;
        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

        [NonSerialized] protected bool m_ShouldRecalculateStencil = true;
        [NonSerialized] protected Material m_MaskMaterial;
        [NonSerialized] protected int m_StencilValue;
        [NonSerialized] private bool m_IsMaskingGraphic;

        public CullStateChangedEvent onCullStateChanged
        {
            get { return m_OnCullStateChanged; }
            set { m_OnCullStateChanged = value; }
        }

        public bool maskable
        {
            get { return m_Maskable; }
            set
            {
                if (value == m_Maskable) return;
                m_Maskable = value;
                m_ShouldRecalculateStencil = true;
                SetMaterialDirty();
            }
        }

        public bool isMaskingGraphic
        {
            get { return m_IsMaskingGraphic; }
            set { m_IsMaskingGraphic = value; }
        }

        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            return baseMaterial;
        }

        /// <summary>Culls the graphic (canvasRenderer.cull) when validRect is set and the rects do not overlap.</summary>
        public virtual void Cull(Rect clipRect, bool validRect)
        {
            var cull = validRect && !clipRect.Overlaps(rectTransform.rect);
            if (canvasRenderer.cull != cull)
            {
                canvasRenderer.cull = cull;
                m_OnCullStateChanged.Invoke(cull);
                OnCullingChanged();
            }
        }

        /// <summary>
        /// Both arguments are ignored; Unity enables or disables rect clipping on the
        /// CanvasRenderer according to validRect.
        /// </summary>
        public virtual void SetClipRect(Rect clipRect, bool validRect) { }
        public virtual void SetClipSoftness(Vector2 clipSoftness) { }

        public virtual void RecalculateClipping() { }

        public virtual void RecalculateMasking()
        {
            m_ShouldRecalculateStencil = true;
            SetMaterialDirty();
        }

        public virtual void OnCullingChanged()
        {
            if (!canvasRenderer.cull) SetVerticesDirty();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_ShouldRecalculateStencil = true;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            m_ShouldRecalculateStencil = true;
        }
    }
}
