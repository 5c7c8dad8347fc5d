/*
 * Cursor look for auto-scroll: switches the main image renderer off and shows the secondary
 * renderer with a configured sprite and color.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenu(menuName = "CustomAnimations/Animations/CursorAutoScroll")]
public class CursorAutoScrollAnimation : CustomAnimation
{
    [SerializeField]
    private string _imageName;
    [SerializeField]
    private string _secondaryImageName;
    [SerializeField]
    private Sprite _secondarySprite;
    [SerializeField]
    private Color _secondaryColor;

    public override void Play(CustomAnimator animator, SpriteRenderer[] renderers)
    {
        var imageRenderer = SearchByName(renderers, _imageName);
        imageRenderer.enabled = false;

        var renderer = SearchByName(renderers, _secondaryImageName);
        // Reactivated here because the hidden cursor look may have deactivated this object.
        renderer.gameObject.SetActive(true);
        renderer.sprite = _secondarySprite;
        renderer.color = _secondaryColor;
    }
}
