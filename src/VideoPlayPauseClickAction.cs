/*
 * Toggles the video between playing and paused based on the media player's own IsPlaying. The menu
 * icon and Player.IsPlaying are then set to the new state.
 */
using Quabevia;
using Solutions.MediaPlayer;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/VideoPlayPauseClick")]
public class VideoPlayPauseClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        PlayPauseClick(galleryStateController);
    }

    private static void PlayPauseClick(GalleryStateController controller)
    {
        // Player.IsPlaying is written from the branch taken, not read back from the player.
        if (controller.VideoMediaPlayer.IsPlaying)
        {
            controller.VideoMediaPlayer.Pause();
            controller.MenuController.ChangeVideoMenuPlayIcon(false);
            Player.IsPlaying = false;
        }
        else
        {
            controller.VideoMediaPlayer.Resume();
            controller.MenuController.ChangeVideoMenuPlayIcon(true);
            Player.IsPlaying = true;
        }
    }
}
