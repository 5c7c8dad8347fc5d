/*
 * Reads and clears the change-alignment flag, so each request from the subtitle popup fires the
 * transition once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ChangeSubtitleAlignment")]
public class ChangeSubtitleAlignmentDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool result = SubtitlePopup.ChangeCurrentAlignment;
        SubtitlePopup.ChangeCurrentAlignment = false;
        return result;
    }
}
