/*
 * Confirms the sort-by menu: it returns the back button to its home state, commits the chosen sort
 * settings, rebuilds the main list when it holds items and then hides the menu.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "PluggableAI/Actions/SortBy/ApplyClick")]
public class ApplyClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;

        CloseSortByMenu(galleryController);
    }

    private static void CloseSortByMenu(GalleryStateController controller)
    {
        controller.BackUiController.SetState(BackUi.State.Home, false);

        // Changes are committed before the list is rebuilt, so RecreateList below lays out items
        // with the new sort settings.
        controller.SortByController.ApplyChanges();

        // if the list has data, re-create it
        if (controller.MainListController.GetContentSize() > 0)
        {
            controller.MainListController.RecreateList();
        }

        controller.SortByController.Hide();
    }
}
