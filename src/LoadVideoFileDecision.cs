/*
 * True once after the player's current file changes, since Player.CurrentFileUpdated is cleared as
 * it is read.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/LoadVideoFile")]
public class LoadVideoFileDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var currentFileUpdated = Player.CurrentFileUpdated;
        Player.CurrentFileUpdated = false;
        return currentFileUpdated;
    }
}
