/*
 * Starts the app from a deep link: input is turned off, the stored deep-link data is loaded, and
 * the target tab, file, seek time and play flag it yields are handed to the deep-link robot.
 */
using Solutions.ContentManaging.Models;
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StartByDeepLink")]
public class StartByDeepLinkAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        StartAppByDeepLink(galleryController);
    }

    private static void StartAppByDeepLink(GalleryStateController controller)
    {
        // FinishDeeplinkFlowAction turns input back on.
        InputManager.IsActive = false;

        // Get all the parameters from the deep link
        Content content = controller.DeepLinkController.LoadDeepLinkData();

        File deeplinkFile = controller.DeepLinkController.GetSideListFile();
        VRGallery.Tab tab = controller.DeepLinkController.GetTabFromDeepLinkData();
        int seekTime = controller.DeepLinkController.GetSeekTime();
        bool needToPlayVideo = controller.DeepLinkController.NeedToPlayVideo();

        // The robot gets every value read above, in this argument order.
        controller.DeepLinkRobot.Setup(tab, deeplinkFile, content, seekTime, needToPlayVideo);
        controller.DeepLinkRobot.Run();
    }
}
