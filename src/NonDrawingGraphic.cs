using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Non drawing graphic use to allow input on the UI component to go to scripts that disable the illusion graphic.
/// </summary>
public class NonDrawingGraphic : UnityEngine.UI.Graphic
{
    /// <summary>
    /// No-op overrides so changes never queue a canvas redraw.
    /// </summary>
    public override void SetMaterialDirty() { return; }
    public override void SetVerticesDirty() { return; }

    /// <summary>
    /// Clears the mesh so nothing is drawn.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // Nothing is drawn, yet the rect still catches raycasts.
        vh.Clear();
    }
}
