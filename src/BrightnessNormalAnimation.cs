/*
 * A ScriptableObject animation that restyles named graphics, but only when the animator's bool
 * matches the configured value. Focus and text are shown with the configured colour or hidden,
 * according to their flags, and the icon and text are always recoloured.
 */
using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "CustomAnimations/Animations/BrightnessNormal")]
public class BrightnessNormalAnimation : CustomAnimation
{
    [SerializeField] private string _selectedBoolKey;
    [SerializeField] private bool _selectedBoolValue;

    [SerializeField] private string _focusName;
    [SerializeField] private string _iconName;
    [SerializeField] private string _textName;

    [SerializeField] private Color _color;

    [SerializeField] private bool _hasFocus;
    [SerializeField] private bool _hasText;

    public override void Play(CustomAnimator animator, Graphic[] graphics)
    {
        // Returns early unless the animator's _selectedBoolKey equals _selectedBoolValue, so one
        // asset can target either selection state.
        if (animator.GetBool(_selectedBoolKey) != _selectedBoolValue) return;

        var focus = SearchByName(graphics, _focusName);
        var icon = SearchByName(graphics, _iconName);
        var text = SearchByName(graphics, _textName);

        if (_hasFocus)
            ActivateWithColor(focus, _color);
        else
            Deactivate(focus);

        if (_hasText)
            ActivateWithColor(text, _color);
        else
            Deactivate(text);

        ApplyColor(icon, _color);
        // Text is recoloured even when _hasText is false and it was just deactivated.
        ApplyColor(text, _color);
    }
}
