/*
 * Pressed look for a menu entry: the focus, icon and text found by name are recolored in one
 * configured color with ApplyColor only. Neither ActivateWithColor nor Deactivate is called,
 * unlike in the highlighted and normal menu looks.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/MenuPressed")]
public class MenuPressedAnimation : CustomAnimation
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

		ApplyColor(focus, _color);
		ApplyColor(icon, _color);
		ApplyColor(text, _color);
	}
}
