/*
 * Starts the long-press fast-forward. It shows the double-speed icon, sets the playback speed to
 * 1, disables the reticle, resumes a paused video and logs an analytics event.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/FastFowarLongPress")]
public class FastFowarLongPressAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        StartDoubleSpeed(galleryController);
    }

    private static void StartDoubleSpeed(GalleryStateController controller)
    {
        controller.MenuController.SetDoubleSpeedIcon(true);
        controller.VideoMediaPlayer.SetPlaybackSpeed(1);
        controller.VideoReticleController.SetEnabled(false);
        // Player.IsPlaying is synced from the media player first, so only a video that is actually
        // paused gets resumed.
        Player.IsPlaying = controller.VideoMediaPlayer.IsPlaying;

        if (!Player.IsPlaying)
        {
            controller.VideoMediaPlayer.Resume();
        }

        Solutions.SAnalytics.SAnalytics.RegisterEvent(GalleryEvents.VideoLongPress.FastForward);
    }
}
