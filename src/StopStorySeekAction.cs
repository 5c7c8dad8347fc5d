/*
 * Leaves story seeking: it shows the menu, detaches the slider seek listener, and resumes playback
 * only if StartStorySeekAction found the story playing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StopStorySeek")]
public class StopStorySeekAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;
        StopStorySeek(galleryController);
    }

    private void StopStorySeek(GalleryStateController controller)
    {
        controller.MenuController.Show();

        controller.MenuController.RemoveSliderListeners();

        // Player.IsPlaying was captured by StartStorySeekAction before it paused the player.
        if (Player.IsPlaying)
        {
            controller.SlideshowMediaPlayer.Resume();
            controller.MenuController.ChangeVideoMenuPlayIcon(true);

            controller.ViewerController.StartUvAnimation(true);
        }
    }
}
