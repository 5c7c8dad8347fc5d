/*
 * Returns the GridList side-list refresh flag and clears it, so each request is reported once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/ReloadSideListDecision")]
public class ReloadSideListDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var value = GridList.RefreshSideList;
        GridList.RefreshSideList = false;

        return value;
    }
}
