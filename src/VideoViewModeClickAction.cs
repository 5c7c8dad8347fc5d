/*
 * Saves Viewer.CurrentViewMode for the current video, then applies that mode to the camera,
 * viewer, menus, view-mode control and angle buttons, and logs it. The prefs key is the file's
 * Data plus "_viewmode", the same form LoadFileInViewerAction reads for saved modes.
 */
using Quabevia;
using Solutions.SAnalytics;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/VideoViewModeClick")]
public class VideoViewModeClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        SetViewMode(galleryStateController);
    }

    private static void SetViewMode(GalleryStateController controller)
    {
        // The cast throws if Player.CurrentFile is not a Video.
        PlayerPrefs.SetInt(((Video) Player.CurrentFile).Data + "_viewmode", (int)Viewer.CurrentViewMode);
        // Save writes the prefs to disk now instead of waiting for the application to quit.
        PlayerPrefs.Save();
        SetVideoViewMode(controller);
    }

    private static void SetVideoViewMode(GalleryStateController controller)
    {
        controller.MenuController.ResetAspectRatio();
        controller.ViewerController.ResetViewerPosition();
        controller.ViewerController.ResetAspectRatio();
        controller.CameraController.SetupViewMode(Viewer.CurrentViewMode);
        controller.ViewerController.SetupViewMode(Viewer.CurrentViewMode);
        controller.MenuController.SetupVideoMenu(Player.CurrentFile, Viewer.CurrentViewMode);
        controller.ViewModeController.SetupViewMode(Viewer.CurrentViewMode);
        controller.MoreSubMenuController.SetupViewMode(Viewer.CurrentViewMode);
        controller.AngleViewerController.SelectFrontButton();
        SAnalytics.RegisterEvent(GalleryEvents.VideoViewMode.ByViewMode(Viewer.CurrentViewMode));
    }   
}
