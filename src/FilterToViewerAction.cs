/*
 * Hides the filter list, then shows the menu and back UI once the hide completes. The controller
 * stays locked in between, so State.CheckTransitions treats every decision as false during the
 * hide.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/FilterToViewer")]
public class FilterToViewerAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController myController = (GalleryStateController)controller;
        HideFilterList(myController, () => ShowMenu(myController));
    }

    static void HideFilterList(GalleryStateController controller, UnityEngine.Events.UnityAction callback)
    {
        controller.Lock();
        // DestroyList is called right after the hide starts, not in the callback.
        controller.HorizontalListController.Hide(callback);
        controller.HorizontalListController.DestroyList();
    }

    static void ShowMenu(GalleryStateController controller)
    {
        controller.Unlock();
        controller.MenuController.Show();
        controller.BackUiController.Show();
    }
}
