/*
 * Hides the handheld menu and re-enables the smooth pointer first. The cast throws when the
 * controller is not a GalleryStateController.
 */
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseHandHeld")]
public class CloseHandHeldAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController contr  = (GalleryStateController)controller;
		HideHandHeld(contr);
    }

    private static void HideHandHeld(GalleryStateController controller)
    {
        SmoothPointer.PointerEnabled = true;
        controller.HandheldMenuController.Hide(false, null);
    }
}
