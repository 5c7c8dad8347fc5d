/*
 * Normal look for a menu entry: deactivates focus and text, leaving only the icon active in the
 * configured color.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/MenuNormal")]
public class MenuNormalAnimation : CustomAnimation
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

		// Text is hidden here, so the label shows again only when a look such as the highlighted
		// one reactivates it.
		Deactivate(focus);
		Deactivate(text);
		ActivateWithColor(icon, _color);
	}
}
