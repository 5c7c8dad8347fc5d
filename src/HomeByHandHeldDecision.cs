/*
 * Returns the handheld home-click flag and clears it, so a single call reports each click.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/HandHeld/HomeByHandHeld")]
public class HomeByHandHeldDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool value = HandHeld.HomeButtonClicked;
        HandHeld.HomeButtonClicked = false;
        return value;
    }
}
