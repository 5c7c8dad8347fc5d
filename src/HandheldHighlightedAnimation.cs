/*
 * Highlighted look: shows the focus graphic in the configured color through ActivateWithColor and
 * recolors the icon through ApplyColor.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/HandheldHighlighted")]
public class HandheldHighlightedAnimation : CustomAnimation
{
    [SerializeField]
    private string _focusName;
    [SerializeField]
    private string _iconName;
    [SerializeField]
    private Color _color;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{
		var focus = SearchByName(graphics, _focusName);
		var icon = SearchByName(graphics, _iconName);

		// The paired normal look deactivates this focus graphic again.
		ActivateWithColor(focus, _color);
		ApplyColor(icon, _color);
	}
}
