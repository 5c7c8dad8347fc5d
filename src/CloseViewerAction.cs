/*
 * Tears the viewer down fully. It clears the view mode, drops the viewer list and its delegates,
 * and hides the viewer, menu and loading UI. It also resets the camera, releases and disables the
 * GIF player, turns the pointer back on and sets the skybox value to 1. Unlike HideViewerAction,
 * it does not clear Viewer.CurrentFile or rebuild a grid.
 */
using Quabevia;
using Solutions.MediaPlayer;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/Viewer/CloseViewer")]
public class CloseViewerAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        // This cast throws InvalidCastException if the state machine passes any other controller
        // type.
        var galleryStateController = (GalleryStateController) controller;
        HideViewer(galleryStateController);    
    }
    
    private static void HideViewer(GalleryStateController controller) 
    { 
        Viewer.CurrentViewMode = ViewMode.None;
        controller.ViewerListController.SetCurrentLoadDelegate(null);
        controller.ViewerListController.DestroyList();
        controller.ViewerListController.OnRecreate = null;

        controller.ViewerController.Hide(true);
        controller.ViewerController.CloseViewer();
        controller.MenuController.Hide();
        controller.CameraController.Reset();
        controller.LoadingController.Hide();
        controller.BackUiController.SetAutoHideActive(false);
        controller.GifPlayer.Release();
        controller.GifPlayer.SetActive(false);
        SmoothPointer.PointerEnabled = true;
        controller.SkyboxController.ChangeValue(1);
    }
}
