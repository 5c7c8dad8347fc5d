/*
 * Returns a subtitle-list click once and clears the SubtitlePopup flag in the same call.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/SubtitleListClick")]
public class SubtitleListClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = SubtitlePopup.SubtitleListClicked;
        SubtitlePopup.SubtitleListClicked = false;
        return buttonClicked;
    }
}
