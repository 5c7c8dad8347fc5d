/*
 * Reports and consumes a pending reload request: the flag is reset on every check, so each request
 * yields true once.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/ReloadGrid")]
public class ReloadContentClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool reloadClicked = GridList.ReloadContent;
        GridList.ReloadContent = false;
        return reloadClicked;
    }
}
