/*
 * Returns the handheld rotate-click flag and clears it, so a single call reports each click.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/HandHeld/RotateByHandHeld")]
public class RotateByHandHeldDecision : Decision
{
    
	public override bool Decide (StateController controller) {
        var value = HandHeld.RotateButtonClicked;
        HandHeld.RotateButtonClicked = false;
		return value;
	}
}
