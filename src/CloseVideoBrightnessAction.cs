/*
 * Closes the brightness menu by switching the menu controller's context back to the video player;
 * the controller passed in must be a GalleryStateController, or the cast throws.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseVideoBrightness")]
public class CloseVideoBrightnessAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        HideBrightnessMenu(galleryController);
    }

    private static void HideBrightnessMenu(GalleryStateController controller)
    {
        controller.MenuController.SetContext(MenuView.Context.VideoPlayer);
    }
}
