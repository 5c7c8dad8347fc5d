/*
 * Returns the handheld auto-hide timeout flag and clears it, so each timeout is reported once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/HandHeld/AutoHide")]
public class HandHeldAutoHideDecision : Decision {
	 
	public override bool Decide (StateController controller) {
		var value = HandHeld.AutoHideTimeout;
		HandHeld.AutoHideTimeout = false;
		return value;
    }
}
