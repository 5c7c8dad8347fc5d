/*
 * Hides the view-mode panel and then shows the back button and menu from the hide's completion
 * callback. The controller is locked before the hide starts and unlocked only inside that
 * callback.
 */
using Quabevia;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseViewMode")]
public class CloseViewModeAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        HideViewMode(stateController, () => ShowMenu(stateController));
    }

    private static void HideViewMode(GalleryStateController controller, UnityAction callback)
    {
        controller.Lock();

        controller.ViewModeController.Hide(callback);
    }

    private static void ShowMenu(GalleryStateController controller)
    {
        controller.Unlock();

        controller.BackUiController.Show();
        controller.MenuController.Show();
    }
}
