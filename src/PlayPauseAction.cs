/*
 * Action that toggles the slideshow media player between paused and playing, then updates the
 * menu's play/pause view.
 */
using Solutions.MediaPlayer;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/PlayPause")]
public class PlayPauseAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController) controller;
        PlayPauseClick(galleryStateController);
    }

    private static void PlayPauseClick(GalleryStateController controller)
    {
        if (controller.SlideshowMediaPlayer.IsPlaying)
        {
            controller.SlideshowMediaPlayer.Pause();
        }
        else
        {
            controller.SlideshowMediaPlayer.Resume();
        }
        // IsPlaying is read again after the toggle, so the menu shows the state the player reports
        // rather than the state the branch assumed.
        controller.MenuController.ChangePlayViewState(controller.SlideshowMediaPlayer.IsPlaying);
    }
}
