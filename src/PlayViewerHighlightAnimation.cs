/*
 * Highlighted play-viewer look: shows icon and text in the configured color, then schedules
 * ScaleUpIcon on the animator with _scaleDuration to grow the icon toward _finalScale.
 */
using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/PlayViewerHighlight", fileName="PlayViewerHighlight")]
public class PlayViewerHighlightAnimation : CustomAnimation
{

    [SerializeField]
    private float _scaleDuration = 0.3f;
    [SerializeField]
    private float _finalScale = 1.2f;
    [SerializeField]
    private string _iconName;
    [SerializeField]
    private string _textName;
    [SerializeField]
    private Color _color;

    private UnityEngine.UI.Graphic icon;
    private float iconScaleStart;
    private float iconScaleDif;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{
		icon = SearchByName(graphics, _iconName);
		UnityEngine.UI.Graphic text = SearchByName(graphics, _textName);
		ActivateWithColor(icon, _color);
		ActivateWithColor(text, _color);

        // Example: a start of 1 and a final scale of 1.2 give a difference of 0.2, so lerp 0.5
        // yields 1.1 and lerp 1 yields 1.2.
        iconScaleStart = icon.transform.localScale.x;
        iconScaleDif = _finalScale - iconScaleStart;

        animator.Schedule(ScaleUpIcon, _scaleDuration);
    }

    private void ScaleUpIcon(float lerp)
    {
        // All three axes take the value derived from x, so a non-uniform starting scale becomes
        // uniform.
        icon.transform.localScale = Vector3.one * (iconScaleStart + lerp * iconScaleDif);
    }
}
