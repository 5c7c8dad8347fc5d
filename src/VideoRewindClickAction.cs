/*
 * Moves the player to the previous file in the video list, then resets the aspect ratio, hides the
 * volume menu and sets the video menu context. A null result turns on the list's load delegate
 * instead of setting Player.CurrentFileUpdated.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/VideoRewindClick")]
public class VideoRewindClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        HandlePreviousFile(galleryStateController);
    }

    private static void HandlePreviousFile(GalleryStateController controller)
    {
        Player.CurrentFile = controller.VideoListController.ChangeFile(false);

        if (Player.CurrentFile == null)
        {
            controller.VideoListController.EnableCurrentFileLoadDelegate();
        }
        else
        {
            Player.CurrentFileUpdated = true;
        }
        
        controller.MenuController.ResetAspectRatio();
        controller.ViewerController.ResetAspectRatio();
        controller.VolumeMenuController.Hide(false);
        controller.MenuController.SetContext(MenuView.Context.VideoPlayer);
    }    
}
