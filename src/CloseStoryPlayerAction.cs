/*
 * Tears down the story player by undoing what StartStoryPlayerAction sets up: the swipe handler,
 * slideshow playback, UV animation, the story list and viewer state.
 */
using Solutions.ContentManaging.Models;
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseStoryPlayer")]
public class CloseStoryPlayerAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        CloseStoryPlayer(galleryController);
    }

    private static void CloseStoryPlayer(GalleryStateController controller)
    {
        // Drops the swipe handler that StartStoryPlayerAction installed, so swipes stop changing
        // story files.
        InputManager.OnSwipe = null;

        controller.SlideshowMediaPlayer.Release();
        controller.ViewerController.StopUvAnimation();
        controller.StoryListController.DestroyList();
        controller.ViewerController.ResetViewer();

        controller.StoryListController.Hide(false);

        // Clearing these shared player fields keeps a later slideshow or story start from seeing a
        // stale completion or file.
        Player.Completed = false;
        Player.CurrentFile = null;
    }
}
