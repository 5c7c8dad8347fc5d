// Stand-in for the Unity engine's UI (UnityEngine.UI.Image): a sprite graphic with its display
// settings (type, fill, preserveAspect, alpha hit-test threshold); nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3
        }

        public enum FillMethod
        {
            Horizontal = 0,
            Vertical = 1,
            Radial90 = 2,
            Radial180 = 3,
            Radial360 = 4
        }

        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }

        [SerializeField] private Sprite m_Sprite;
        [NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [Range(0, 1)] [SerializeField] private float m_FillAmount = 1.0f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private bool m_UseSpriteMesh;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1.0f;
        private float m_AlphaHitTestMinimumThreshold;

        protected Image() { }

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        public Sprite overrideSprite
        {
            get { return activeSprite; }
            set
            {
                if (m_OverrideSprite == value) return;
                m_OverrideSprite = value;
                SetAllDirty();
            }
        }

        private Sprite activeSprite => m_OverrideSprite != null ? m_OverrideSprite : sprite;

        /// <summary>
        /// Unity builds a sliced, tiled or filled mesh according to type and the fill settings;
        /// this stub keeps the base Graphic quad for every setting.
        /// </summary>
        public Type type
        {
            get { return m_Type; }
            set { if (UISetPropertyUtility.SetStruct(ref m_Type, value)) SetVerticesDirty(); }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { if (UISetPropertyUtility.SetStruct(ref m_PreserveAspect, value)) SetVerticesDirty(); }
        }

        public bool fillCenter
        {
            get { return m_FillCenter; }
            set { if (UISetPropertyUtility.SetStruct(ref m_FillCenter, value)) SetVerticesDirty(); }
        }

        public FillMethod fillMethod
        {
            get { return m_FillMethod; }
            set
            {
                if (UISetPropertyUtility.SetStruct(ref m_FillMethod, value))
                {
                    SetVerticesDirty();
                    m_FillOrigin = 0;
                }
            }
        }

        /// <summary>Share of a Filled image shown, clamped to 0..1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { if (UISetPropertyUtility.SetStruct(ref m_FillAmount, Mathf.Clamp01(value))) SetVerticesDirty(); }
        }

        public bool fillClockwise
        {
            get { return m_FillClockwise; }
            set { if (UISetPropertyUtility.SetStruct(ref m_FillClockwise, value)) SetVerticesDirty(); }
        }

        public int fillOrigin
        {
            get { return m_FillOrigin; }
            set { if (UISetPropertyUtility.SetStruct(ref m_FillOrigin, value)) SetVerticesDirty(); }
        }

        public bool useSpriteMesh
        {
            get { return m_UseSpriteMesh; }
            set { if (UISetPropertyUtility.SetStruct(ref m_UseSpriteMesh, value)) SetVerticesDirty(); }
        }

        public float pixelsPerUnitMultiplier
        {
            get { return m_PixelsPerUnitMultiplier; }
            set { m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); }
        }

        /// <summary>Pointer hits on pixels with alpha below this are ignored by Unity's raycaster (stored only here).</summary>
        public float alphaHitTestMinimumThreshold
        {
            get { return m_AlphaHitTestMinimumThreshold; }
            set { m_AlphaHitTestMinimumThreshold = value; }
        }

        /// <summary>
        /// Always false here; Unity returns true when the active sprite has a non-zero border.
        /// </summary>
        public bool hasBorder => false;

        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = 100;
                if (activeSprite) spritePixelsPerUnit = activeSprite.pixelsPerUnit;
                float referencePixelsPerUnit = 100;
                var c = canvas;
                if (c) referencePixelsPerUnit = c.referencePixelsPerUnit;
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        /// <summary>The sprite's texture, or the base graphic's when there is no sprite.</summary>
        public override Texture mainTexture
        {
            get
            {
                var s = activeSprite;
                if (s == null) return base.mainTexture;
                return s.texture;
            }
        }

        /// <summary>Sizes the RectTransform to the sprite's pixel size (divided by pixelsPerUnit).</summary>
        public override void SetNativeSize()
        {
            var s = activeSprite;
            if (s == null) return;
            float w = s.rect.width / pixelsPerUnit;
            float h = s.rect.height / pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }
    }
}
