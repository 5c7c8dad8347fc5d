/*
 * Ends the deep-link start-up: it turns input, the pointer and the idle cursor back on, which
 * StartByDeepLinkAction turned off, and hides the splash.
 */
using Solutions.InputManager.Scripts;
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/FinishDeeplinkFlow")]
public class FinishDeeplinkFlowAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        FinishDeepLinkFlow(galleryController);
    }

    private static void FinishDeepLinkFlow(GalleryStateController controller)
    {
        InputManager.IsActive = true;
        SmoothPointer.PointerEnabled = true;
        CursorController.SetState(CursorController.State.Idle);

        controller.SplashController.Hide();
    }
}
