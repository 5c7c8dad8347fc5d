// Stand-in for the Unity engine's UI (UnityEngine.UI.RawImage): a texture graphic with its uvRect;
// nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        protected RawImage() { }

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set
            {
                if (m_UVRect == value) return;
                m_UVRect = value;
                SetVerticesDirty();
            }
        }

        public override Texture mainTexture
        {
            get
            {
                // With no texture set, this falls back to the base Graphic's texture; Unity's
                // RawImage first returns the material's mainTexture when there is one.
                if (m_Texture == null) return base.mainTexture;
                return m_Texture;
            }
        }

        /// <summary>Sizes the RectTransform to the texture's pixel size times the uvRect size.</summary>
        public override void SetNativeSize()
        {
            var tex = mainTexture;
            if (tex == null) return;
            int w = Mathf.RoundToInt(tex.width * uvRect.width);
            int h = Mathf.RoundToInt(tex.height * uvRect.height);
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
        }
    }
}
