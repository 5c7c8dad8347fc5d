// Stand-in for the Unity engine's UI (UnityEngine.UI.BaseMeshEffect, Shadow, Outline): mesh
// effects with their settings; ModifyMesh adds the copies' vertices (one for Shadow, four for
// Outline) so the vertex count matches Unity's.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        [System.NonSerialized] private Graphic m_Graphic;

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null) m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null) graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDisable();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            if (graphic != null) graphic.SetVerticesDirty();
            base.OnDidApplyAnimationProperties();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        private const float kMaxEffectDistance = 600f;

        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        protected Shadow() { }

        public Color effectColor
        {
            get { return m_EffectColor; }
            set
            {
                m_EffectColor = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        /// <summary>Offset of the copy, each axis clamped to ±600.</summary>
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                value.x = Mathf.Clamp(value.x, -kMaxEffectDistance, kMaxEffectDistance);
                value.y = Mathf.Clamp(value.y, -kMaxEffectDistance, kMaxEffectDistance);
                if (m_EffectDistance == value) return;
                m_EffectDistance = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha
        {
            get { return m_UseGraphicAlpha; }
            set
            {
                m_UseGraphicAlpha = value;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        /// <summary>Adds one copy of the mesh's vertices (as the shadow behind the graphic).</summary>
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            AddCopies(vh, 1);
        }

        /// <summary>Counts the extra vertices of copies copies (the stand-in mesh keeps no data to copy).</summary>
        internal static void AddCopies(VertexHelper vh, int copies)
        {
            int count = vh.currentVertCount;
            for (int c = 0; c < copies; c++)
            {
                for (int i = 0; i < count; i++) vh.AddVert(Vector3.zero, new Color32(0, 0, 0, 0), Vector2.zero);
            }
        }
    }

    public class Outline : Shadow
    {
        protected Outline() { }

        /// <summary>Adds four copies of the mesh (at ±x, ±y), as Unity's Outline does.</summary>
        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive()) return;
            AddCopies(vh, 4);
        }
    }
}
