// Stand-in for the Unity engine's UI (UnityEngine.UI.Text): the string and font settings, and
// sizes measured by the stand-in TextGenerator (each character fontSize * 0.5 wide); nothing is
// drawn. There is no font asset (no font property): the app never sets one.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_AlignByGeometry;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] protected string m_Text = string.Empty;

        private TextGenerator m_TextCache;
        private TextGenerator m_TextCacheForLayout;

        protected Text() { }

        public TextGenerator cachedTextGenerator => m_TextCache ?? (m_TextCache = new TextGenerator());
        public TextGenerator cachedTextGeneratorForLayout => m_TextCacheForLayout ?? (m_TextCacheForLayout = new TextGenerator());

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { if (m_RichText != value) { m_RichText = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { if (m_BestFit != value) { m_BestFit = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public int resizeTextMinSize
        {
            get { return m_MinSize; }
            set { if (m_MinSize != value) { m_MinSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public int resizeTextMaxSize
        {
            get { return m_MaxSize; }
            set { if (m_MaxSize != value) { m_MaxSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { if (m_Alignment != value) { m_Alignment = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public bool alignByGeometry
        {
            get { return m_AlignByGeometry; }
            set { if (m_AlignByGeometry != value) { m_AlignByGeometry = value; SetVerticesDirty(); } }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { if (m_FontSize != value) { m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { if (m_HorizontalOverflow != value) { m_HorizontalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { if (m_VerticalOverflow != value) { m_VerticalOverflow = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { if (m_LineSpacing != value) { m_LineSpacing = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { if (m_FontStyle != value) { m_FontStyle = value; SetVerticesDirty(); SetLayoutDirty(); } }
        }

        /// <summary>The canvas' scaleFactor (1 without a canvas).</summary>
        public float pixelsPerUnit
        {
            // This is always the canvas' scaleFactor here; Unity returns it only for a dynamic
            // font or no font, and otherwise the font's size divided by fontSize.
            get
            {
                var localCanvas = canvas;
                if (!localCanvas) return 1;
                return localCanvas.scaleFactor;
            }
        }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            var settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            // These three sizes are always copied here; Unity's Text copies them only when its
            // font is dynamic and otherwise leaves them at 0.
            settings.fontSize = m_FontSize;
            settings.resizeTextMinSize = m_MinSize;
            settings.resizeTextMaxSize = m_MaxSize;
            settings.textAnchor = m_Alignment;
            settings.alignByGeometry = m_AlignByGeometry;
            settings.scaleFactor = pixelsPerUnit;
            settings.color = color;
            settings.pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f);
            settings.richText = m_RichText;
            settings.lineSpacing = m_LineSpacing;
            settings.fontStyle = m_FontStyle;
            settings.resizeTextForBestFit = m_BestFit;
            settings.updateBounds = false;
            settings.horizontalOverflow = m_HorizontalOverflow;
            settings.verticalOverflow = m_VerticalOverflow;
            return settings;
        }

        /// <summary>
        /// For the nine anchors this matches Unity, e.g. MiddleRight (5) gives (5 % 3 * 0.5, 1 - 5
        /// / 3 * 0.5) = (1, 0.5); a value outside 0–8 gives other numbers here, where Unity returns
        /// (0, 0).
        /// </summary>
        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            int index = (int)anchor;
            return new Vector2((index % 3) * 0.5f, 1f - (index / 3) * 0.5f);
        }

        /// <summary>Measures text with the cached generator; there is no glyph mesh.</summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            var extents = rectTransform != null ? rectTransform.rect.size : Vector2.zero;
            cachedTextGenerator.Populate(text ?? string.Empty, GetGenerationSettings(extents));
            // Clearing after measuring leaves the mesh with no vertices on every rebuild, unlike
            // Unity, which adds four per visible character; the generator's vertexCount still
            // reports characterCount * 4.
            toFill.Clear();
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }

        public virtual float minWidth => 0;

        public virtual float preferredWidth
        {
            get
            {
                var settings = GetGenerationSettings(Vector2.zero);
                return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, settings) / pixelsPerUnit;
            }
        }

        public virtual float flexibleWidth => -1;

        public virtual float minHeight => 0;

        public virtual float preferredHeight
        {
            get
            {
                var settings = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0.0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
            }
        }

        public virtual float flexibleHeight => -1;

        public virtual int layoutPriority => 0;
    }
}
