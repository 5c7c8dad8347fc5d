/*
 * Raises Player.Completed, which PlayerCompletedDecision then reports as true until
 * CloseVideoPlayerAction clears it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/VideoPlayer/PlayerCompletedAction", fileName = "PlayerCompletedAction")]
public class PlayerCompletedAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        Player.Completed = true;
    }
}
