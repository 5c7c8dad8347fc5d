/*
 * Highlighted look for a menu entry: finds focus, icon and text by their configured names and
 * activates all three with ActivateWithColor in one shared color.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/MenuHighlight")]
public class MenuHighlightAnimation : CustomAnimation
{
    [SerializeField]
    private string _focusName;
    [SerializeField]
    private string _iconName;
    [SerializeField]
    private string _textName;
    [SerializeField]
    private Color _color;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{
		var focus = SearchByName(graphics, _focusName);
		var icon = SearchByName(graphics, _iconName);
		var text = SearchByName(graphics, _textName);

		// MenuNormalAnimation hides the focus and text again.
		ActivateWithColor(focus, _color);
		ActivateWithColor(icon, _color);
		ActivateWithColor(text, _color);
	}
}
