/*
 * Action that begins a swipe seek. It marks that a seek happened, records the progress value,
 * shows the swipe overlay and seeds touch tracking. It then saves the play state, pauses the
 * video, stores the start time and hooks the slider to seeking, and finally logs an analytics
 * event. The swipe action computes its offsets from the state set here.
 */
using System;
using Solutions.InputManager.Scripts;
using Solutions.SAnalytics;
using Solutions.MediaPlayer;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Seek/SeekBySwipe/StartSeekBySwipe")]
public class StartSeekBySwipeAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        StartSeekBySwipe(galleryStateController);
    }

    private static void StartSeekBySwipe(GalleryStateController controller)
    {
        SetUpSeekBySwipe(controller);
        SetupVideoPlayerSeek(controller);

        SAnalytics.RegisterEvent(GalleryEvents.VideoSeek.Swipe);
    }

    private static void SetupVideoPlayerSeek(GalleryStateController controller)
    {
        Player.IsPlaying = controller.VideoMediaPlayer.IsPlaying;
        controller.VideoMediaPlayer.Pause();
        // The start time is the base for swipe offsets: with a start of 100 s, an offset of +30 s
        // targets 130 s.
        Seek.startTime = (float)controller.VideoMediaPlayer.CurrentTime;

        controller.MenuController.SetSliderListeners(delegate(float value)
        {
            // Detaching the timeline callback keeps playback from driving the progress display
            // until the stop action restores it.
            controller.VideoMediaPlayer.OnUpdateTimeline = null;

            float seekValue = (float)(value * controller.VideoMediaPlayer.TotalTime);
            controller.MenuController.UpdateVideoProgress(seekValue, controller.VideoMediaPlayer.TotalTime, true);

            controller.VideoMediaPlayer.SeekTo(Mathf.Clamp(seekValue, 0, seekValue));
        });
        controller.VideoReticleController.SetOnSeek(true);
    }

    private static void SetUpSeekBySwipe(GalleryStateController controller)
    {
        // Stores the progress bar value at the start of the swipe, not the seek target.
        Seek.HasSeek = true;
        Seek.seekTime = controller.MenuController.GetProgressBarValue();
        controller.SeekBySwipeController.Show();

        // Zeroing the total and seeding the last position makes the first swipe movement relative
        // to the touch-down point.
        Seek.accumulatedTouch = Vector2.zero;
        Seek.lastTouchPosition = InputManager.TouchPosition;
    }
}
