/*
 * True while the platform reports storage as full; the flag is not cleared here.
 */
using Solutions.Platforms;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/OutOfStorage")]
public class OutOfStorageDecision : Decision
{
    public override bool Decide(StateController controller)
    {
       return PlatformService.IsOutOfStorage;
    }
}
