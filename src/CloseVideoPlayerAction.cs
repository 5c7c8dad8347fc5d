/*
 * Leaves the video player and returns to the viewer. Act first tears the player down. It then sets
 * the back UI to Back and shows it, shows the menu and re-enables its buttons, turns click-out
 * detection and the smooth pointer back on, and raises Viewer.CurrentFileUpdated.
 */
using Solutions.ContentManaging.Models;
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/VideoPlayer/CloseVideoPlayer")]
public class CloseVideoPlayerAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        HandleVideoComplete(galleryController);
    }

    private static void HandleVideoComplete(GalleryStateController controller)
    {
        CloseVideoPlayer(controller);
        controller.BackUiController.SetState(BackUi.State.Back, false);
        controller.BackUiController.Show(true);
        controller.MenuController.Show(true);
        // A video that failed to load left the menu's buttons disabled.
        controller.MenuController.SetButtonsInteractable(true);
        ClickOutDetector.Detect = true;
        SmoothPointer.PointerEnabled = true;
        Viewer.CurrentFileUpdated = true;
    }

    private static void UpdateViewerFile(Content file)
    {
        Viewer.CurrentFileUpdated = true;
        Viewer.CurrentFile = (TexturedFile)file;
    }

    private static void CloseVideoPlayer(GalleryStateController controller)
    {
        // The handheld menu is switched to the viewer menu before the swipe handler is replaced.
        HandHeld.CurrentMenuType = HandheldMenuController.MenuType.ViewerMenu;

        // A swipe now steps through the viewer list: ChangeFile(isRight) returns the neighbouring
        // content, which is cast to TexturedFile and stored as Viewer.CurrentFile with its update
        // flag raised. The same delegate is handed to the input manager.
        InputEvents.OnSwipeEvent = (bool isRight) => UpdateViewerFile(controller.ViewerListController.ChangeFile(isRight));
        Solutions.InputManager.Scripts.InputManager.OnSwipe = InputEvents.OnSwipeEvent;

        controller.LoadingController.Hide(false);
        controller.CameraController.Reset();
        controller.MenuController.ResetAspectRatio();
        controller.ViewerController.ResetAspectRatio();
        // Both media players are released, and the main player's game object is also deactivated.
        controller.VideoMediaPlayer.Release();
        controller.VideoMediaPlayer.gameObject.SetActive(false);
        controller.ReticleMediaPlayer.Release();
        controller.VideoReticleController.SetReticleViewEnabled(false);
        controller.VideoReticleController.SetPrepared(false);
        controller.ViewerController.ResetViewer();
        controller.ViewerController.SetSubtitleImageTexture(null);
        controller.ViewerController.SetSubtitleImageActive(false);
        controller.SubtitleController.gameObject.SetActive(false);
        controller.SubtitleController.ReleaseSubtitleTexture();
        controller.SubtitleController.SetSubtitleShowDelegate(null);
        controller.VideoListController.DestroyList();
        // Clearing the static Player state leaves no file, not playing and not completed, so
        // PlayerCompletedDecision returns false afterwards.
        Player.CurrentFile = null;
        Player.IsPlaying = false;
        Player.Completed = false;
    }
}
