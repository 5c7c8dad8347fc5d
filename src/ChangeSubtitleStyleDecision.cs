/*
 * Reads and clears the change-style flag, so each popup request fires the transition once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ChangeSubtitleStyle")]
public class ChangeSubtitleStyleDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool result = SubtitlePopup.ChangeCurrentStyle;
        SubtitlePopup.ChangeCurrentStyle = false;

        return result;
    }
}
