/*
 * Hidden cursor look: disables the main image renderer and deactivates the secondary renderer's
 * whole GameObject, which the idle, hover and auto-scroll looks reactivate.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/CursorHidden")]
public class CursorHiddenAnimation : CustomAnimation
{
    [SerializeField]
    private string _imageName;
    [SerializeField]
    private string _secondaryImageName;

    public override void Play(CustomAnimator animator, SpriteRenderer[] renderers)
    {
        var image = SearchByName(renderers, _imageName);
        image.enabled = false;

        var renderer = SearchByName(renderers, _secondaryImageName);
        renderer.gameObject.SetActive(false);
    }
}
