/*
 * Consumes the viewer menu's play-click flag, clearing it so a single click toggles once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/PlayPause")]
public class PlayPauseDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool result = ViewerMenu.PlayButtonClicked;
        ViewerMenu.PlayButtonClicked = false;
        return result;
    }
}
