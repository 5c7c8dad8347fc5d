/*
 * Returns the view-mode click flag once, clearing ViewerViewMode.ClickedViewMode so each click is
 * acted on once.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ViewModeClick")]
public class ViewModeClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool clickedViewMode = ViewerViewMode.ClickedViewMode;
        ViewerViewMode.ClickedViewMode = false;

        return clickedViewMode;
    }
}
