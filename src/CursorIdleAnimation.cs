/*
 * Idle cursor look, doing the same steps as the hover look with its own values. The main renderer
 * is enabled with a color and sprite, and the secondary renderer is activated with a scale, color
 * and sprite.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/CursorIdle")]
public class CursorIdleAnimation : CustomAnimation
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
    private Sprite _secondarySprite;
    [SerializeField]
    private Vector3 _secondaryImageScale;
    [SerializeField]
    private Color _secondaryColor;

    public override void Play(CustomAnimator animator, SpriteRenderer[] renderers)
    {
        var renderer = SearchByName(renderers, _imageName);
        // Re-enabled here because the hidden and auto-scroll looks disable it.
        renderer.enabled = true;
        renderer.color = _imageColor;
        renderer.sprite = _imageSprite;

        var secondaryRenderer = SearchByName(renderers, _secondaryImageName);
        secondaryRenderer.gameObject.SetActive(true);
        // An unset scale field is (0,0,0) and would shrink the secondary image to nothing.
        secondaryRenderer.transform.localScale = _secondaryImageScale;
        secondaryRenderer.color = _secondaryColor;
        secondaryRenderer.sprite = _secondarySprite;
    }
}
