/*
 * True once a back click arrives while the grid is at directory level zero or below; the back flag
 * is consumed only then, leaving it for other decisions otherwise.
 */
using Quabevia;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/ExitStorageGrid")]
public class ExitStorageGridDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool exitGrid = Back.ClickedOnce
                        && GridList.DirectoryLevel <= 0;

        if (exitGrid)
        {
            Back.ClickedOnce = false;
        }

        return exitGrid;
    }
}
