/*
 * Returns the hide-loading flag once, then clears it so the next check returns false.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Grid/HideLoading")]
public class HideLoadingDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool hideLoading = GridList.HideLoading;
        GridList.HideLoading = false;
        return hideLoading;
    }
}
