/*
 * Picks the normal start only when storage is available and there is neither deep-link data nor
 * cloud data, so it is false whenever the deep-link, cloud or out-of-storage decisions are true.
 */
using Solutions.Platforms;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/StartApplication")]
public class StartApplicationDecision : Decision
{
   public override bool Decide(StateController controller)
   {
      var galleryController = (GalleryStateController) controller;

      return !PlatformService.IsOutOfStorage &&
             !galleryController.DeepLinkController.HasDeepLinkData() &&
             !PlatformService.HasCloudData;
   }
}
