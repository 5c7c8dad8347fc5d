/*
 * Returns the GridList side-list click flag and clears it, so each click is reported once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/SideList")]
public class SideListDecision : Decision {
	
	public override bool Decide (StateController controller) {
		bool value = GridList.SideListButtonClicked;
		GridList.SideListButtonClicked = false;
		return value;
	}
	
}
