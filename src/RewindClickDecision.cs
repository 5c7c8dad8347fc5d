/*
 * Reads PlayerMenu.RewindButtonClicked and clears it, so one click answers only one Decide call.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/RewindClick")]
public class RewindClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var clicked = PlayerMenu.RewindButtonClicked;
        PlayerMenu.RewindButtonClicked = false;
        return clicked;
    }
}
