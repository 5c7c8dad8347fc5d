/*
 * Look for a subtitle option entry, applied only when the animator bool _selectedBoolKey equals
 * _selectedBoolValue. It shows or hides the focus according to _hasFocus, picks the check or radio
 * sprite from a second animator bool, and recolors icon, path text and title text.
 */
using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/SubtitleNormal")]
public class SubtitleNormalAnimation : CustomAnimation
{

    [SerializeField]
    private string _selectedBoolKey;
    [SerializeField]
    private bool _selectedBoolValue;
    [SerializeField]
    private string _isCheckBoolKey;
    [SerializeField]
    private bool _isCheckBoolValue;

    [SerializeField]
    private string _iconName;
    [SerializeField]
    private string _pathTextName;
    [SerializeField]
    private string _titleTextName;
    [SerializeField]
    private string _focusName;
    [SerializeField]
    private bool _hasFocus;
	[SerializeField]
    private Color _color;
    [SerializeField]
    private Sprite _radioSprite;
    [SerializeField]
    private Sprite _checkSprite;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{

        // On a mismatch the method returns and leaves every graphic untouched.
        if(animator.GetBool(_selectedBoolKey) != _selectedBoolValue)
        {
            return;
        }

        // The icon graphic must be a UI Image, or this cast throws InvalidCastException.
        Image icon = (Image) SearchByName(graphics, _iconName);
		Graphic pathText = SearchByName(graphics, _pathTextName);
		Graphic titleText = SearchByName(graphics, _titleTextName);
        Graphic focus = SearchByName(graphics, _focusName);

        if (_hasFocus)
            ActivateWithColor(focus, _color);
        else
            Deactivate(focus);


        // Example: with _isCheckBoolValue true, an animator value of true picks _checkSprite and a
        // value of false picks _radioSprite.
        icon.sprite = (animator.GetBool(_isCheckBoolKey) == _isCheckBoolValue) ? _checkSprite : _radioSprite ;

        ApplyColor(icon, _color);
		ApplyColor(pathText, _color);
		ApplyColor(titleText, _color);
    }

}
