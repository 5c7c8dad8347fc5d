// Stand-in for the Unity engine's UI (UnityEngine.CanvasRenderer): the per-graphic render state
// (cull, tint colour and alpha, material, vertex count of the last mesh); nothing is drawn.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private Material m_Material;
        private Texture m_Texture;

        /// <summary>When true the graphic is not drawn (and Graphic skips its rebuilds).</summary>
        public bool cull { get; set; }

        public bool cullTransparentMesh { get; set; }
        public bool hasMoved => false;
        public int absoluteDepth { get; internal set; } = -1;
        public int materialCount { get; set; }

        /// <summary>Vertices in the mesh of the graphic's last geometry rebuild (stand-in bookkeeping).</summary>
        public int vertexCount { get; internal set; }

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }

        public void SetAlpha(float alpha)
        {
            var c = m_Color;
            c.a = alpha;
            m_Color = c;
        }

        public float GetAlpha() { return m_Color.a; }

        /// <summary>The alpha with every CanvasGroup above multiplied in (stops at ignoreParentGroups).</summary>
        public float GetInheritedAlpha()
        {
            float alpha = m_Color.a;
            for (var t = transform; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    alpha *= g.alpha;
                    if (g.ignoreParentGroups) stop = true;
                }
                if (stop) break;
            }
            return alpha;
        }

        public void SetMaterial(Material material, int index) { m_Material = material; if (materialCount < 1) materialCount = 1; }
        public void SetMaterial(Material material, Texture texture) { m_Material = material; m_Texture = texture; if (materialCount < 1) materialCount = 1; }
        public Material GetMaterial() { return m_Material; }
        public Material GetMaterial(int index) { return m_Material; }
        public void SetTexture(Texture texture) { m_Texture = texture; }

        public void Clear()
        {
            vertexCount = 0;
        }
    }
}
