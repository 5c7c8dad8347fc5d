/*
 * Reticle image that slides along the bar: it receives a texture and an x position from
 * VideoReticleController.
 */
using Solutions.InspectorPopulable.InspectorDrawer;
using Solutions.VRBasics.Scripts.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class VideoReticleView : View
{
    [SerializeField][InspectorPopulated]
    private RectTransform _rectTransform;
    [SerializeField][InspectorPopulated]
    private RawImage _image;
    public override void PopulateOnInspector()
    {
        base.PopulateOnInspector();
        _rectTransform = transform as RectTransform;
        _image = InspectorUtils.GetComponentInChild<RawImage>(gameObject, "Image");
    }
    public void SetImageTexture(Texture texture)
    {
        _image.texture = texture;
    }

    public void SetPosition(Vector2 localMousePos)
    {
        // Only x follows the pointer; y is pinned to zero so the reticle stays on the bar's line.
        _rectTransform.anchoredPosition = Vector3.zero.WithX(localMousePos.x);
    }
}
