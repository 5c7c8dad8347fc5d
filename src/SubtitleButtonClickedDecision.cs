/*
 * True once per subtitle button click, because the SubtitlePopup flag is reset immediately after
 * reading.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/SubtitleButtonClicked")]
public class SubtitleButtonClickedDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = SubtitlePopup.SubtitleButtonClicked;
        SubtitlePopup.SubtitleButtonClicked = false;
        return buttonClicked;
    }
}
