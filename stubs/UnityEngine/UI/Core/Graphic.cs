// Stand-in for the Unity engine's UI (UnityEngine.UI.Graphic): colour, material, raycastTarget,
// the RectTransform and CanvasRenderer, and the dirty flags. Set*Dirty queues the graphic in the
// CanvasUpdateRegistry (and its layout root with the LayoutRebuilder); the rebuild that
// Canvas.ForceUpdateCanvases() runs calls OnPopulateMesh and the IMeshModifiers. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        protected static Material s_DefaultUI;
        protected static Texture2D s_WhiteTexture;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [System.NonSerialized] private RectTransform m_RectTransform;
        [System.NonSerialized] private CanvasRenderer m_CanvasRenderer;
        [System.NonSerialized] private bool m_VertsDirty;
        [System.NonSerialized] private bool m_MaterialDirty;
        [System.NonSerialized] protected bool m_SkipLayoutUpdate;
        [System.NonSerialized] protected bool m_SkipMaterialUpdate;

        protected static VertexHelper s_VertexHelper = new VertexHelper();

        protected Graphic() { }

        /// <summary>The shared default UI material (Canvas.GetDefaultCanvasMaterial()).</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null) s_DefaultUI = Canvas.GetDefaultCanvasMaterial();
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (UISetPropertyUtility.SetColor(ref m_Color, value)) SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public int depth => canvasRenderer.absoluteDepth;

        public RectTransform rectTransform
        {
            get
            {
                if (ReferenceEquals(m_RectTransform, null)) m_RectTransform = GetComponent<RectTransform>();
                return m_RectTransform;
            }
        }

        /// <summary>The nearest enabled Canvas at or above this object, or null.</summary>
        public Canvas canvas
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    foreach (var c in t.GetComponents<Canvas>())
                    {
                        if (c.isActiveAndEnabled) return c;
                    }
                }
                return null;
            }
        }

        /// <summary>The CanvasRenderer on this object (added when missing, as Unity does).</summary>
        public CanvasRenderer canvasRenderer
        {
            get
            {
                if (ReferenceEquals(m_CanvasRenderer, null))
                {
                    m_CanvasRenderer = GetComponent<CanvasRenderer>();
                    if (ReferenceEquals(m_CanvasRenderer, null))
                        m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
                }
                return m_CanvasRenderer;
            }
        }

        public virtual Material defaultMaterial => defaultGraphicMaterial;

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        /// <summary>material after every IMaterialModifier on this object has been applied.</summary>
        public virtual Material materialForRendering
        {
            get
            {
                var current = material;
                foreach (var modifier in GetComponents<IMaterialModifier>())
                {
                    if (modifier is Behaviour b && !b.isActiveAndEnabled) continue;
                    current = modifier.GetModifiedMaterial(current);
                }
                return current;
            }
        }

        /// <summary>The texture the graphic draws (the material's in Unity; null here unless a subclass has one).</summary>
        public virtual Texture mainTexture => s_WhiteTexture;

        public virtual void SetAllDirty()
        {
            if (m_SkipLayoutUpdate) m_SkipLayoutUpdate = false;
            else SetLayoutDirty();

            if (m_SkipMaterialUpdate) m_SkipMaterialUpdate = false;
            else SetMaterialDirty();

            SetVerticesDirty();
        }

        public virtual void SetLayoutDirty()
        {
            if (!IsActive()) return;
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }

        public virtual void SetVerticesDirty()
        {
            if (!IsActive()) return;
            m_VertsDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        public virtual void SetMaterialDirty()
        {
            if (!IsActive()) return;
            m_MaterialDirty = true;
            CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
        }

        protected override void OnRectTransformDimensionsChange()
        {
            if (gameObject.activeInHierarchy)
            {
                if (CanvasUpdateRegistry.IsRebuildingLayout())
                    SetVerticesDirty();
                else
                {
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        protected override void OnTransformParentChanged()
        {
            base.OnTransformParentChanged();
            if (!IsActive()) return;
            SetAllDirty();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Unity also caches the canvas and registers the graphic with GraphicRegistry here for
            // raycasting; this stub only marks everything dirty.
            SetAllDirty();
        }

        protected override void OnDisable()
        {
            CanvasUpdateRegistry.DisableCanvasElementForRebuild(this);
            if (canvasRenderer != null) canvasRenderer.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        protected override void OnDestroy()
        {
            CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
            base.OnDestroy();
        }

        protected override void OnDidApplyAnimationProperties()
        {
            SetAllDirty();
        }

        /// <summary>PreRender: regenerates the mesh if the vertices are dirty and re-applies the material if it is dirty.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (canvasRenderer == null || canvasRenderer.cull) return;
            switch (update)
            {
                case CanvasUpdate.PreRender:
                    if (m_VertsDirty)
                    {
                        UpdateGeometry();
                        m_VertsDirty = false;
                    }
                    if (m_MaterialDirty)
                    {
                        UpdateMaterial();
                        m_MaterialDirty = false;
                    }
                    break;
            }
        }

        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected virtual void UpdateMaterial()
        {
            if (!IsActive()) return;
            canvasRenderer.materialCount = 1;
            canvasRenderer.SetMaterial(materialForRendering, 0);
            canvasRenderer.SetTexture(mainTexture);
        }

        protected virtual void UpdateGeometry()
        {
            var rt = rectTransform;
            if (rt != null && rt.rect.width >= 0 && rt.rect.height >= 0)
                OnPopulateMesh(s_VertexHelper);
            else
                s_VertexHelper.Clear();

            foreach (var modifier in GetComponents<IMeshModifier>())
            {
                if (modifier is Behaviour b && !b.isActiveAndEnabled) continue;
                modifier.ModifyMesh(s_VertexHelper);
            }
            // Unity fills a Mesh from the helper and passes it to canvasRenderer.SetMesh; this
            // stub only records the vertex count.
            canvasRenderer.vertexCount = s_VertexHelper.currentVertCount;
        }

        /// <summary>Fills vh with the graphic's mesh: by default one quad over the rect in color.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize() { }

        /// <summary>Whether the screen point hits this graphic: inside its rect and let through by every ICanvasRaycastFilter above.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            // Unity stops climbing at a Canvas with overrideSorting. Past a CanvasGroup that
            // ignores parent groups, Unity still checks other filters higher up and skips only
            // further groups. This stub climbs through every Canvas and stops completely at the
            // level of such a group.
            for (var t = transform; t != null; t = t.parent)
            {
                bool ignoreParents = false;
                foreach (var filter in t.GetComponents<ICanvasRaycastFilter>())
                {
                    if (filter is Behaviour b && !b.enabled) continue;
                    if (filter is CanvasGroup g && g.ignoreParentGroups) ignoreParents = true;
                    if (!filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (ignoreParents) break;
            }
            return true;
        }

        public Vector2 PixelAdjustPoint(Vector2 point)
        {
            // The point always comes back unchanged; Unity snaps it to pixels when the canvas is
            // pixel-perfect and not world-space.
            return point;
        }

        public Rect GetPixelAdjustedRect()
        {
            // This is the plain rect; Unity pixel-adjusts it when the canvas is pixel-perfect.
            return rectTransform != null ? rectTransform.rect : Rect.zero;
        }

        /// <summary>Sets the CanvasRenderer colour at once (Unity tweens it over duration).</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (canvasRenderer == null || (!useRGB && !useAlpha)) return;
            var current = canvasRenderer.GetColor();
            var target = targetColor;
            if (!useRGB)
            {
                target.r = current.r;
                target.g = current.g;
                target.b = current.b;
            }
            if (!useAlpha) target.a = current.a;
            canvasRenderer.SetColor(target);
        }

        /// <summary>Sets the CanvasRenderer alpha at once (Unity tweens it over duration).</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (canvasRenderer == null) return;
            canvasRenderer.SetAlpha(alpha);
        }
    }
}
