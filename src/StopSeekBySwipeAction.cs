/*
 * Action that ends a swipe seek. It clears and hides the swipe overlay, resets touch tracking,
 * detaches the slider and reconnects timeline updates to the menu progress. It also resumes
 * playback if the video was playing before and clears the reticle's seek state.
 */
using UnityEngine;
using Solutions.SAnalytics;
using Solutions.InputManager.Scripts;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StopSeekBySwipe")]
public class StopSeekBySwipeAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        StopSeekBySwipe(galleryStateController);
    }

    private static void StopSeekBySwipe(GalleryStateController controller)
    {
        EndSeekBySwipe(controller);
        EndVideoPlayerSeek(controller);
    }

    private static void EndSeekBySwipe(GalleryStateController controller)
    {
        controller.SeekBySwipeController.SetSeekTime(string.Empty);
        controller.SeekBySwipeController.SetCurrentTime(string.Empty);
        controller.SeekBySwipeController.Hide();

        // Resetting here leaves touch tracking at zero for the next swipe.
        Seek.accumulatedTouch = Vector2.zero;
        Seek.lastTouchPosition = InputManager.TouchPosition;
    }

    private static void EndVideoPlayerSeek(GalleryStateController controller)
    {
        controller.MenuController.RemoveSliderListeners();
        // Restores the callback the start action cleared, so playback again drives the progress
        // display.
        controller.VideoMediaPlayer.OnUpdateTimeline = controller.MenuController.UpdateVideoProgress;

        // Player.IsPlaying was saved when the seek began, so a video that was paused stays paused.
        if (Player.IsPlaying)
        {
            controller.VideoMediaPlayer.Resume();
            controller.MenuController.ChangeVideoMenuPlayIcon(true);
        }

        controller.VideoReticleController.SetOnSeek(false);
    }
}
