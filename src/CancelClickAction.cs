/*
 * Dismisses the sort-by menu without calling ApplyChanges, unlike ApplyClickAction. The controller
 * is locked while the menu hides and unlocked from the hide callback, so no other input is handled
 * mid-animation.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CancelClick")]
public class CancelClickAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;

        CancelSortBy(galleryController);
    }

    private static void CancelSortBy(GalleryStateController controller)
    {
        controller.Lock();

        controller.BackUiController.SetState(BackUi.State.Home, false);

        controller.SortByController.Hide(controller.Unlock);
    }
}
