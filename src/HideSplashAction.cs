/*
 * Hides the splash screen and, once it is hidden, puts the cursor into its idle state. The home
 * view's app mode is set from the media controller first, even if there is no splash to hide.
 */
using Platforms.Generic;
using UnityEngine;
using UnityEngine.Events;
using Solutions.VRBasics.Scripts;

[CreateAssetMenu(menuName = "PluggableAI/Actions/HideSplash")]
public class HideSplashAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryController = (GalleryStateController) controller;
        HideSplash(galleryController, ShowCursor);
    }

    private static void ShowCursor()
    {
        CursorController.SetState(CursorController.State.Idle);
    }

    private static void HideSplash(GalleryStateController controller, UnityAction callback)
    {
        controller.HomeController.View.SetAppMode(GalleryService.MediaController.getSetupMode());

        // With no splash controller the callback is not invoked, so the cursor state is left
        // unchanged.
        if (controller.SplashController != null)
        {
            controller.SplashController.Hide(callback);
        }
    }
}
