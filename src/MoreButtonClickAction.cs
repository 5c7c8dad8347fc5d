/*
 * Opens the More submenu when the state machine runs this action; it only calls Show on the
 * gallery controller's MoreSubMenuController.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/MoreButtonClick")]
public class MoreButtonClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        OpenMoreMenu(galleryController);
    }

    private static void OpenMoreMenu(GalleryStateController controller)
    {
        controller.MoreSubMenuController.Show();
    }
}
