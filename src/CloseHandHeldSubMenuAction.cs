/*
 * Closes the handheld sub-menu and gives swipes back to option selection, undoing
 * ShowHandHeldSubMenuAction's null OnSwipe.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseHandHeldSubMenu")]
public class CloseHandHeldSubMenuAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController)controller;
        HideSubMenu(contr);
    }

    private static void HideSubMenu(GalleryStateController controller)
    {
        controller.HandheldMenuController.CloseSubMenu();
        // OnSwipe is assigned rather than added to, so this lambda replaces any earlier swipe
        // handler.
        InputManager.OnSwipe = isRight => { controller.HandheldMenuController.SelectOption(isRight); };
    }
}
