/*
 * Normal play-viewer look: hides the text, shows the icon in the configured color, and schedules
 * ScaleDownIcon to bring the icon's scale from its current x value back to _finalScale.
 */
using Solutions.CustomAnimator;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenuAttribute(menuName = "CustomAnimations/Animations/PlayViewerNormal", fileName="PlayViewerNormal")]
public class PlayViewerNormalAnimation : CustomAnimation
{

    [SerializeField]
    private float _scaleDuration = 0.3f;
    [SerializeField]
    private float _finalScale = 1f;


    [SerializeField]
    private string _iconName;
    [SerializeField]
    private string _textName;
    [SerializeField]
    private Color _color;

    private UnityEngine.UI.Graphic icon;
    private float iconScaleDif;

    public override void Play(CustomAnimator animator, UnityEngine.UI.Graphic[] graphics)
	{
		icon = SearchByName(graphics, _iconName);
		UnityEngine.UI.Graphic text = SearchByName(graphics, _textName);
		Deactivate(text);
		ActivateWithColor(icon, _color);

        // Example: x of 1.2 and a final scale of 1 give 0.2, so lerp 0 keeps 1.2, lerp 0.5 gives
        // 1.1 and lerp 1 gives 1.0.
        iconScaleDif = icon.transform.localScale.x - _finalScale;
        animator.Schedule(ScaleDownIcon, _scaleDuration);
	}

    private void ScaleDownIcon(float lerp)
    {
        icon.transform.localScale = Vector3.one * (_finalScale + (1 - lerp) * iconScaleDif);
    }
}
