/*
 * Returns a More-menu button click once, resetting the PlayerMenu flag so it does not repeat.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/MoreButtonClick")]
public class MoreButtonClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var buttonClicked = PlayerMenu.MoreMenuButtonClicked;
        PlayerMenu.MoreMenuButtonClicked = false;
        return buttonClicked;
    }
}
