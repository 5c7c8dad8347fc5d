/*
 * Consumes the one-shot apply-click flag, clearing it so a single click triggers the transition
 * once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ApplyClick")]
public class ApplyClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool result = SortByMenu.ApplyButtonClicked;
        SortByMenu.ApplyButtonClicked = false;
        return result;
    }
}
