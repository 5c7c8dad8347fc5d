/*
 * One-shot check of the close button flag, which is cleared whenever it is read.
 */
using UnityEngine;
using Quabevia;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Close")]
public class CloseDecision : Decision
{
	public override bool Decide (StateController controller)
    {
		bool decision = Close.CloseButtonClicked;
		Close.CloseButtonClicked = false;
		return decision;
	}
}
