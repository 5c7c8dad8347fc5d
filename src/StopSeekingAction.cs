/*
 * Action that ends a progress-bar drag seek. It shows the menu, detaches the slider, reconnects
 * timeline updates and resumes playback if the video was playing. It then records the progress
 * value and clears the reticle's seek state.
 */
using Solutions.MediaPlayer;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StopSeeking")]
public class StopSeekingAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        EndVideoPlayerSeek(galleryStateController);
    }

    private static void EndVideoPlayerSeek(GalleryStateController controller)
    {
        controller.MenuController.Show();
        controller.MenuController.RemoveSliderListeners();
        controller.VideoMediaPlayer.OnUpdateTimeline = controller.MenuController.UpdateVideoProgress;

        if (Player.IsPlaying)
        {
            controller.VideoMediaPlayer.Resume();
            controller.MenuController.ChangeVideoMenuPlayIcon(true);
        }

        // Captured after the drag ends, so it holds the bar value the drag left, not the value at
        // drag start.
        Seek.HasSeek = true;
        Seek.seekTime = controller.MenuController.GetProgressBarValue();
        controller.VideoReticleController.SetOnSeek(false);
    }
}
