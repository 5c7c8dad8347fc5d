/*
 * Consumes Player.CurrentFileUpdated, which story file changes set, clearing it so each change
 * loads once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/LoadStoryFile")]
public class LoadStoryFileDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool result = Player.CurrentFileUpdated;
        Player.CurrentFileUpdated = false;

        return result;
    }
}
