/*
 * Replaces the viewer menu with the view-mode panel. The controller is locked and the menu and
 * back button are hidden. Once the menu's hide completes, the callback unlocks, shows the panel
 * and sets its icons to the image type.
 */
using Quabevia;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/OpenViewModeMenu")]
public class OpenViewModeMenuAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        HideMenu(stateController, () => ShowViewMode(stateController));
    }

    private static void HideMenu(GalleryStateController controller, UnityAction callback)
    {
        controller.Lock();

        controller.MenuController.Hide(callback);
        controller.BackUiController.Hide();
    }

    private static void ShowViewMode(GalleryStateController controller)
    {
        controller.Unlock();

        controller.ViewModeController.Show();
        controller.ViewModeController.SetViewModeIconType(ViewModeIconType.Image);
    }
}
