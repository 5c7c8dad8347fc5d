/*
 * Chooses the deep-link start when storage is available and the deep-link controller has data;
 * storage is checked first.
 */
using Solutions.Platforms;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/StartByDeeplink")]
public class StartByDeeplinkDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;

        return !PlatformService.IsOutOfStorage && galleryController.DeepLinkController.HasDeepLinkData();
    }
}
