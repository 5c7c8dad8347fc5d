/*
 * Hides the handheld menu, and its hide callback then shows the viewer menu with the back button
 * in Back state.
 */
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/HandHeldClose")]
public class HandHeldCloseAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr = (GalleryStateController)controller;
        HideHandHeld(contr, () => ShowViewerMenu(contr));
    }

    private static void HideHandHeld(GalleryStateController controller, UnityEngine.Events.UnityAction callback)
    {
        // The controller stays locked from here until ShowViewerMenu, passed as the hide callback,
        // unlocks it; nothing else in this class unlocks it.
        controller.Lock();
        SmoothPointer.PointerEnabled = true;
        controller.HandheldMenuController.Hide(callback);
    }

    private static void ShowViewerMenu(GalleryStateController controller)
    {
        controller.Unlock();
        controller.MenuController.Show();
        controller.BackUiController.SetState(BackUi.State.Back);
    }
}
