/*
 * Enters story seeking: playback is paused with its prior state saved, and slider moves are turned
 * into seek positions.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StartStorySeek")]
public class StartStorySeekAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;
        StartStorySeek(galleryController);
    }

    private static void StartStorySeek(GalleryStateController controller)
    {
        // Saved before pausing so StopStorySeekAction can resume only if the story was playing.
        Player.IsPlaying = controller.SlideshowMediaPlayer.IsPlaying;

        controller.ViewerController.StopUvAnimation();

        controller.SlideshowMediaPlayer.Pause();
        controller.MenuController.ChangeVideoMenuPlayIcon(false);

        controller.MenuController.SetSliderListeners(value =>
        {
            // The slider value scales the total time; for example 0.5 of 30 seeks to 15.
            float curtime = (float) (controller.MenuController.GetSliderValue() * controller.SlideshowMediaPlayer.TotalTime);
            controller.SlideshowMediaPlayer.SeekTo(Mathf.Clamp(curtime, 0, curtime));
        });
    }
}
