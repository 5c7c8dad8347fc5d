/*
 * Pressed play-viewer look: recolors icon and text with ApplyColor, then schedules ScaleDownIcon
 * to move the icon from its current x scale to _finalScale, using the same formula as the normal
 * look.
 */
using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Events;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/PlayViewerPressed", fileName="PlayViewerPressed")]
public class PlayViewerPressedAnimation : CustomAnimation
{
    [SerializeField]
    private float _scaleDuration = 0.3f;
    [SerializeField]
    private float _finalScale = 1f;


    [SerializeField]
    private string _iconName;
    [SerializeField]
    private string _textName;
    [SerializeField]
    private Color _color;

    private UnityEngine.UI.Graphic icon;
    private float iconScaleDif;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{
        icon = SearchByName(graphics, _iconName);
        UnityEngine.UI.Graphic text = SearchByName(graphics, _textName);
        ApplyColor(icon, _color);
        ApplyColor(text, _color);

        // Taken at press time: 1.2 toward 1 gives 0.2. A scale below _finalScale gives a negative
        // value, so the icon grows instead.
        iconScaleDif = icon.transform.localScale.x - _finalScale;
        animator.Schedule(ScaleDownIcon, _scaleDuration);
    }

    private void ScaleDownIcon(float lerp)
    {
        icon.transform.localScale = Vector3.one * (_finalScale + (1 - lerp) * iconScaleDif);
    }
}
