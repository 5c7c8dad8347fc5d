/*
 * Consumes the one-shot cancel-click flag, clearing it so a single click triggers the transition
 * once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/CancelClick")]
public class CancelClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool result = SortByMenu.CancelButtonClicked;
        SortByMenu.CancelButtonClicked = false;
        return result;
    }
}
