/*
 * Returns true once after HorizontalList.ViewerFileLoaded is set, clearing the flag so the next
 * check waits again.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/WaitFilterApply")]
public class WaitFilterApplyDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool viewerFileLoaded = HorizontalList.ViewerFileLoaded;
        HorizontalList.ViewerFileLoaded = false;
        return viewerFileLoaded;
    }
}
