/*
 * One-shot check of the back UI click flag, which is cleared whenever it is read.
 */
using UnityEngine;
using Quabevia;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/BackUi/BackUiClick")]
public class BackUiClickDecision : Decision
{
	public override bool Decide (StateController controller)
    {
        bool decision = BackUi.Clicked;
        BackUi.Clicked = false;
        return decision;
	}
}
