/*
 * Reports the accept click once: the flag is read and cleared in the same call, so a single click
 * passes only one check.
 */
using UnityEngine;
using Quabevia;

[CreateAssetMenu (menuName = "PluggableAI/Decisions/AccountScreen/AcceptButtonClick")]
public class AcceptButtonClickDecision : Decision
{
	public override bool Decide (StateController controller)
	{
		bool decision = Cloud.AcceptButtonClicked;
		Cloud.AcceptButtonClicked = false;
		return decision;
	}
}
