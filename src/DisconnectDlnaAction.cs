/*
 * Disconnects from the media server through the platform service each time this action runs.
 */
using Quabevia;
using Solutions.Platforms;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Grid/DisconnectDlna")]
public class DisconnectDlnaAction : Action
{
    public override void Act(StateController controller)
    {
        PlatformService.DisconnectDlna();
    }
}
