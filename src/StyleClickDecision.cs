/*
 * Consumes a style button click: the SubtitlePopup flag is returned once and then cleared.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Subtitle/StyleClick")]
public class StyleClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = SubtitlePopup.StyleButtonClicked;
        SubtitlePopup.StyleButtonClicked = false;
        return buttonClicked;
    }
}
