/*
 * True once per fast-forward click: the PlayerMenu flag is read and reset to false in the same
 * call.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/FastForwardClick")]
public class FastForwardClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = PlayerMenu.FastForwardButtonClicked;
        PlayerMenu.FastForwardButtonClicked = false;
        return buttonClicked;
    }
}
