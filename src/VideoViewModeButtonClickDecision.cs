/*
 * Decision that consumes the more-menu view-mode click flag: it returns the flag and clears it, so
 * each click fires once.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/ViewModeButtonClick")]
public class VideoViewModeButtonClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool isButtonClicked = MoreMenu.ViewModeMenuButtonClicked;
        MoreMenu.ViewModeMenuButtonClicked = false;
        return isButtonClicked;
    }
}
