/*
 * Normal look for a button: the focus graphic is either shown in the configured color or hidden,
 * depending on _hasFocus, and the icon and text take that color.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/GoToBeginNormal")]
public class GoToBeginNormalAnimation : CustomAnimation
{
    [SerializeField]
    private string _focusName;
    [SerializeField]
    private string _iconName;
    [SerializeField]
    private string _textName;
    [SerializeField]
    private Color _color;
    [SerializeField]
    private bool _hasFocus;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{
		var focus = SearchByName(graphics, _focusName);
		var icon = SearchByName(graphics, _iconName);
		var text = SearchByName(graphics, _textName);

		// One asset type covers both focused and unfocused setups through this flag.
		if(_hasFocus)
			ActivateWithColor(focus, _color);
		else
			Deactivate(focus);

		ApplyColor(icon, _color);
		ApplyColor(text, _color);
	}
}
