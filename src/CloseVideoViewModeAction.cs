/*
 * Hides the view-mode panel and shows the menu and More submenu again once the hide finishes. The
 * controller is locked when the hide starts and unlocked only when the hide callback runs
 * OpenMenu.
 */
using Solutions.ContentManaging;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseVideoViewMode")]
public class CloseVideoViewModeAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        CloseVideoViewMenu(galleryController, () => OpenMenu(galleryController));
    }

    private static void CloseVideoViewMenu(GalleryStateController controller, UnityEngine.Events.UnityAction callback)
    {
        controller.Lock();
        controller.BackUiController.SetState(BackUi.State.Back, false);
        controller.ViewModeController.Hide(callback);
    }

    private static void OpenMenu(GalleryStateController controller)
    {
        controller.MenuController.Show();
        // The subtitle option is enabled for every provider except Facebook and
        // GooglePhotosVideoList, for which GetProviderWithSubtitle returns false.
        controller.MoreSubMenuController.SetSubtitleInteractable(GetProviderWithSubtitle(controller));
        controller.MoreSubMenuController.Show();
        controller.Unlock();
    }

    private static bool GetProviderWithSubtitle(GalleryStateController controller)
    {
        switch (controller.VideoListController.GetProviderType())
        {
            case ProviderType.Facebook:
            case ProviderType.GooglePhotosVideoList:
                return false;
            default:
                return true;
        }
    }
}
