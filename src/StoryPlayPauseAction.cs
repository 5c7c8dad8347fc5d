/*
 * Toggles story playback, keeping the UV animation and the menu's play icon in step with the
 * player state.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StoryPlayPause")]
public class StoryPlayPauseAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        PlayPauseClick(galleryController);
    }

    private static void PlayPauseClick(GalleryStateController controller)
    {
        // Branches on the player's current state, so the same click pauses a playing story and
        // resumes a paused one.
        if (controller.SlideshowMediaPlayer.IsPlaying)
        {
            controller.SlideshowMediaPlayer.Pause();

            controller.ViewerController.StopUvAnimation();

            controller.MenuController.ChangeVideoMenuPlayIcon(false);
        }
        else
        {
            controller.SlideshowMediaPlayer.Resume();

            controller.ViewerController.StartUvAnimation(false);

            controller.MenuController.ChangeVideoMenuPlayIcon(true);
        }
    }
}
