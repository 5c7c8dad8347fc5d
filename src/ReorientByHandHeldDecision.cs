/*
 * Returns the handheld reorient-click flag and clears it, so a single call reports each click.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/HandHeld/ReorientByHandHeld")]
public class ReorientByHandHeldDecision : Decision
{
    
	public override bool Decide (StateController controller) {
		var value = HandHeld.ReorientButtonClicked;
		HandHeld.ReorientButtonClicked = false;
		return value;
	}
}
