/*
 * Returns playback to the default speed: it resets the speed icons, passes 0 to SetPlaybackSpeed
 * and re-enables the reticle. If Player.IsPlaying is false, the video is paused again.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/NormalSpeed")]
public class NormalSpeedAction:Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController myController = (GalleryStateController)controller;
        SetNomalSpeed(myController);
    }

    static void SetNomalSpeed(GalleryStateController controller)
    {
        controller.MenuController.ResetPlaybackSpeedIcons();
        controller.VideoMediaPlayer.SetPlaybackSpeed(0);
        controller.VideoReticleController.SetEnabled(true);
        if(!Player.IsPlaying)
        {
            controller.VideoMediaPlayer.Pause();
        }
    }
}
