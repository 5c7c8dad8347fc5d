/*
 * Returns the GridList show-loading flag and clears it, so each request is reported once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/ShowLoading")]
public class ShowLoadingDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool value = GridList.ShowLoading;
        GridList.ShowLoading = false;
        return value;
    }
}
