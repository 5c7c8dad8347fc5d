/*
 * Action that locks the state controller, hides the back UI, submenu and main menu, then shows the
 * view-mode menu with video icons and unlocks.
 */
using VRGallery;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ViewModeButtonClick")]
public class VideoViewModeButtonClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryStateController = (GalleryStateController)controller;

        // Opening runs as the hide callback, so the view-mode menu appears only once hiding calls
        // back.
        HideMenu(galleryStateController, delegate { OpenViewModeMenu(galleryStateController); });
    }

    private static void HideMenu(GalleryStateController controller, UnityEngine.Events.UnityAction callback)
    {
        // The lock is held until OpenViewModeMenu calls Unlock from the callback.
        controller.Lock();
        controller.BackUiController.Hide();
        controller.MoreSubMenuController.Hide(callback);
        controller.MenuController.Hide(callback);
    }

    private static void OpenViewModeMenu(GalleryStateController controller)
    {
        controller.ViewModeController.SetViewModeIconType(ViewModeIconType.Video);
        controller.ViewModeController.Show();
        controller.Unlock();
    }
}
