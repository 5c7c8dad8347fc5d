/*
 * True while the platform holds cloud start data; StartByCloudAction clears it once an account is
 * added.
 */
using Solutions.Platforms;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Splash/StartByCloud")]
public class StartByCloudDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return PlatformService.HasCloudData;
    }
}
