/*
 * Normal look paired with the highlighted one: deactivates the focus graphic and recolors the icon
 * in the configured color through ApplyColor.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/HandheldNormal")]
public class HandheldNormalAnimation : CustomAnimation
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

		// Focus is hidden rather than recolored, so _color only reaches the icon.
		Deactivate(focus);
		ApplyColor(icon, _color);
	}
}
