/*
 * Opens the handheld menu with the viewer list's content size and routes swipes to option
 * selection.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/HandHeld/ShowHandHeld")]
public class ShowHandHeldAction : Quabevia.Action
{
    public override void Act(StateController controller) {
        GalleryStateController contr = (GalleryStateController)controller;
		ShowHandHeld(contr);
    }

    private static void ShowHandHeld(GalleryStateController controller) {
        controller.HandheldMenuController.Show(controller.ViewerListController.GetContentSize());
        // Assigning replaces any earlier swipe handler; ShowHandHeldSubMenuAction later sets it to
        // null.
        InputManager.OnSwipe = isRight => { controller.HandheldMenuController.SelectOption(isRight); };
    }
}
