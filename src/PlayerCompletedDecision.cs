/*
 * Reports Player.Completed without clearing it; CloseVideoPlayerAction resets it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/PlayerCompleted")]
public class PlayerCompletedDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return Player.Completed;
    }
}
