/*
 * Stops the slideshow and returns to the viewer: the media player is released and deactivated, and
 * the menu is rebuilt for the viewed file or, when none is set, the pointer is turned on.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StopSlideshow")]
public class StopSlideshowAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;

        StopSlideshow(galleryController);
    }

    private static void StopSlideshow(GalleryStateController controller)
    {
        // Released before its game object is deactivated.
        controller.SlideshowMediaPlayer.Release();

        controller.SlideshowMediaPlayer.gameObject.SetActive(false);
        controller.MenuController.ChangePlayViewState(false);

        Player.IsPlaying = false;

        // A corrupted file gets the corrupted-file menu; otherwise the viewer menu is built with
        // the file, view mode and image count, and in both cases the menu is shown.
        if (Viewer.CurrentFile != null)
        {
            if (!Viewer.CurrentFile.IsCorrupted)
            {
                controller.MenuController.SetupViewerMenu(Viewer.CurrentFile, Viewer.CurrentViewMode, controller.ViewerListController.GetContentSize());
            }
            else
            {
                controller.MenuController.SetContext(MenuView.Context.CorruptedFile);
            }

            controller.MenuController.Show();
        }
        else
        {
            // With no current file no menu is shown; the pointer is turned on instead.
            Solutions.VRBasics.Scripts.SmoothPointer.PointerEnabled = true;
        }

        controller.BackUiController.SetState(BackUi.State.Back, false);
    }
}
