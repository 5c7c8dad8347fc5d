/*
 * Action that starts a drag seek on the progress bar. It remembers whether the video was playing,
 * pauses it, routes slider changes to seeks, flags the reticle and logs an analytics event.
 */
using Solutions.MediaPlayer;
using Solutions.SAnalytics;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Seek/SeekingVideo/Seeking")]
public class SeekingAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        StartSeek(galleryStateController);
    }

    private static void StartSeek(GalleryStateController controller)
    {
        SetupVideoPlayerSeek(controller);
        SAnalytics.RegisterEvent(GalleryEvents.VideoSeek.ProgressBarDrag);
    }

    private static void SetupVideoPlayerSeek(GalleryStateController controller)
    {
        // Saved so the stop action resumes playback only if the video was playing before.
        Player.IsPlaying = controller.VideoMediaPlayer.IsPlaying;
        controller.VideoMediaPlayer.Pause();

        controller.MenuController.SetSliderListeners(delegate(float value)
        {
            // Clearing the timeline callback stops the player from also driving the progress
            // display during the drag; the stop action restores it.
            controller.VideoMediaPlayer.OnUpdateTimeline = null;
            
            // The slider value is a 0 to 1 fraction: 0.25 on a 200 s video seeks to 50 s.
            float seekValue = (float) (value*controller.VideoMediaPlayer.TotalTime);
            controller.MenuController.UpdateVideoProgress(seekValue, controller.VideoMediaPlayer.TotalTime, true);
            
            controller.VideoMediaPlayer.SeekTo(Mathf.Clamp(seekValue, 0, seekValue));
        });
        controller.VideoReticleController.SetOnSeek(true);
    }
}
