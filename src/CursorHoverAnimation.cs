/*
 * Hover cursor look: re-enables the main image renderer and sets its color and sprite. It then
 * activates the secondary renderer and sets its color, sprite and local scale from configured
 * values.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/CursorHover")]
public class CursorHoverAnimation : CustomAnimation
{
    [SerializeField]
    private string _imageName;
    [SerializeField]
    private Sprite _imageSprite;
    [SerializeField]
    private Color _imageColor;
    [SerializeField]
    private string _secondaryImageName;
    [SerializeField]
    private Vector3 _secondaryScale;
    [SerializeField]
    private Color _secondaryColor;
    [SerializeField]
    private Sprite _secondarySprite;

    public override void Play(CustomAnimator animator, SpriteRenderer[] renderers)
    {
        var renderer = SearchByName(renderers, _imageName);
        // Turned back on because the hidden and auto-scroll looks disable it.
        renderer.enabled = true;
        renderer.color = _imageColor;
        renderer.sprite = _imageSprite;

        var secondaryRenderer = SearchByName(renderers, _secondaryImageName);
        secondaryRenderer.gameObject.SetActive(true);
        secondaryRenderer.color = _secondaryColor;
        secondaryRenderer.sprite = _secondarySprite;
        // The whole Vector3 replaces the scale, so an unset field of (0,0,0) shrinks the secondary
        // image to nothing.
        secondaryRenderer.transform.localScale = _secondaryScale;
    }
}
