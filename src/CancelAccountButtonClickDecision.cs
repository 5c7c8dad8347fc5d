/*
 * Reports the cancel click for one check only, since the flag is reset as soon as it is read.
 */
using UnityEngine;
using Quabevia;

[CreateAssetMenu (menuName = "PluggableAI/Decisions/AccountScreen/CancelAccountButtonClick")]
public class CancelAccountButtonClickDecision : Decision
{
	public override bool Decide (StateController controller)
	{
		bool decision = Cloud.CancelButtonClicked;
		Cloud.CancelButtonClicked = false;
		return decision;
	}
}
