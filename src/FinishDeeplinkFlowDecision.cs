/*
 * Consumes the splash's finish-deep-link flag, clearing it so the transition fires once.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/FinishDeeplinkFlow")]
public class FinishDeepLinkFlowDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool result = Splash.FinishDeeplinkFlow;
        Splash.FinishDeeplinkFlow = false;

        return result;
    }
}
