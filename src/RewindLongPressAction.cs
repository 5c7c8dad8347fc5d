/*
 * Starts reverse playback for a long press on rewind. It sets the playback speed to -1, turns off
 * the video reticle, resumes a paused video and logs the event.
 */
using Quabevia;
using Solutions.MediaPlayer;
using Solutions.SAnalytics;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/RewindLongPress")]
public class RewindLongPressAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController)controller;
        StartDoubleSpeed(galleryStateController);
    }

    private static void StartDoubleSpeed(GalleryStateController controller)
    {
        controller.MenuController.SetDoubleSpeedIcon(false);
        controller.VideoMediaPlayer.SetPlaybackSpeed(-1);
        controller.VideoReticleController.SetEnabled(false);
        // Recorded before Resume, so Player.IsPlaying holds whether the video was already playing,
        // not its state afterwards.
        Player.IsPlaying = controller.VideoMediaPlayer.IsPlaying;
        
        if (!Player.IsPlaying)
        {
            controller.VideoMediaPlayer.Resume();
        }
        
        SAnalytics.RegisterEvent(GalleryEvents.VideoLongPress.Rewind);
    }
}
