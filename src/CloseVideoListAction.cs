/*
 * Closes the horizontal video list and brings back the menu and its More submenu. The controller
 * is locked, the back UI is set to Back and the list's hide starts with no completion callback.
 * Then, within the same Act call, the menu and submenu are shown, the list is destroyed and the
 * controller is unlocked.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/VideoList/CloseVideoList")]
public class CloseVideoListAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController)controller;
        CloseVideoList(galleryController, null);
        OpenMenu(galleryController);
    }

    private static void CloseVideoList(GalleryStateController controller, UnityEngine.Events.UnityAction callback)
    {
        controller.Lock();
        controller.BackUiController.SetState(BackUi.State.Back, false);
        controller.HorizontalListController.Hide(callback);
    }

    private static void OpenMenu(GalleryStateController controller)
    {
        controller.MenuController.Show();
        controller.MoreSubMenuController.Show();
        controller.HorizontalListController.DestroyList();
        controller.Unlock();
    }
}
