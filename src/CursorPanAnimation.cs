/*
 * Pan cursor look: shows the main renderer with the first sprite and the configured color. It
 * schedules a swap to the second sprite 0.75 seconds later and hides the secondary renderer's
 * GameObject.
 */
using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/CursorPan")]
public class CursorPanAnimation : CustomAnimation
{
    [SerializeField]
    private string _imageName;
    [SerializeField]
    private Sprite[] _imageSprite;
    [SerializeField]
    private Color _imageColor;
    [SerializeField]
    private string _secondaryImageName;

    public override void Play(CustomAnimator animator, SpriteRenderer[] renderers)
    {
        var imageRenderer = SearchByName(renderers, _imageName);
        imageRenderer.enabled = true;
        // _imageSprite needs at least two entries: index 0 is shown now and index 1 after the
        // delay.
        imageRenderer.sprite = _imageSprite[0];
        imageRenderer.color = _imageColor;

        // The animator stops this swap when the state changes before 0.75 seconds pass.
        animator.Schedule(() => { imageRenderer.sprite = _imageSprite[1]; }, 0.75f);

        var secondaryRenderer= SearchByName(renderers, _secondaryImageName);
        secondaryRenderer.gameObject.SetActive(false);
    }

}
