/*
 * Normal look for the home button: of the same five named graphics, only the focus is deactivated,
 * while the icon and the three texts are activated in the configured color.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/HomeNormal")]
public class HomeNormalAnimation : CustomAnimation
{
	[SerializeField]
    private string _focusName;
	[SerializeField]
    private string _iconName;
	[SerializeField]
    private string _textName;
	[SerializeField]
    private string _textBottomName;
	[SerializeField]
    private string _textTopName;
	[SerializeField]
    private Color _color;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{
		var focus = SearchByName(graphics, _focusName);
		var icon = SearchByName(graphics, _iconName);
		var text = SearchByName(graphics, _textName);
		var textBottom = SearchByName(graphics, _textBottomName);
        var textTop = SearchByName(graphics, _textTopName);

		// Only the focus is hidden here, so text and icon stay visible in both home looks.
		Deactivate(focus);
        ActivateWithColor(text, _color);
        ActivateWithColor(icon, _color);
        ActivateWithColor(textBottom, _color);
        ActivateWithColor(textTop, _color);
    }
}
