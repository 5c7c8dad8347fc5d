/*
 * Highlighted look for the home button: finds five graphics by their configured names (focus,
 * icon, main, bottom and top text) and activates each one with a single shared color.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/HomeHighlighted")]
public class HomeHighlightedAnimation : CustomAnimation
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

		// All five take the same _color. HomeNormalAnimation differs only in deactivating the
		// focus.
		ActivateWithColor(focus, _color);
		ActivateWithColor(icon, _color);
        ActivateWithColor(text, _color);
        ActivateWithColor(textBottom, _color);
        ActivateWithColor(textTop, _color);
    }
}
