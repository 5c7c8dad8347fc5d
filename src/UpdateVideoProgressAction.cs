/*
 * Copies the video player's current, total and buffered time and its playing state into the menu.
 * The progress bars and play icon follow the player each time this action runs.
 */
using Quabevia;
using Solutions.MediaPlayer;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/UpdateVideoProgress")]
public class UpdateVideoProgressAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        UpdateVideoProgress(galleryStateController);
    }

    private static void UpdateVideoProgress(GalleryStateController controller)
    {
        controller.MenuController.UpdateVideoProgress(controller.VideoMediaPlayer.CurrentTime, controller.VideoMediaPlayer.TotalTime, false);
        controller.MenuController.UpdateVideoBufferProgress(controller.VideoMediaPlayer.TotalTime, controller.VideoMediaPlayer.BufferTime);
        controller.MenuController.ChangeVideoMenuPlayIcon(controller.VideoMediaPlayer.IsPlaying);
    }
}
