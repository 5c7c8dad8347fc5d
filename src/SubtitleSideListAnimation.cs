/*
 * Side-list subtitle look, applied only when the animator bool _selectedBoolKey matches
 * _selectedBoolValue. The focus is shown in the configured color or hidden according to
 * _focusActive, and the text is recolored.
 */
using Solutions.CustomAnimator;
using UnityEngine;

[CreateAssetMenu(menuName = "CustomAnimations/Animations/SubtitleSideList")]
public class SubtitleSideListAnimation : CustomAnimation
{
    [SerializeField]
    private bool _focusActive;
    [SerializeField]
    private string _selectedBoolKey;
    [SerializeField]
    private bool _selectedBoolValue;
    [SerializeField]
    private string _focusName;
    [SerializeField]
    private string _textName;
    [SerializeField]
    private Color _color;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
    {
        // A mismatch returns before any lookup, leaving all graphics as they were.
        if (animator.GetBool(_selectedBoolKey) != _selectedBoolValue)
            return;

        var text = SearchByName(graphics, _textName);
        var focus = SearchByName(graphics, _focusName);

        if (_focusActive)
            ActivateWithColor(focus, _color);
        else
            Deactivate(focus);

        ApplyColor(text, _color);
    }
}
