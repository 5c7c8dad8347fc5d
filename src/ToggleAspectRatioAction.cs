/*
 * Flips the player's aspect ratio between X1 and X2. The new value is stored on Player and applied
 * to both the menu and the viewer, so all three stay in step.
 */
using System;
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/VideoPlayer/AspectRatio/ToggleAspectRatio")]
public class ToggleAspectRatioAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        ToggleAspectRatio(galleryStateController);
    }
    
    private void ToggleAspectRatio(GalleryStateController controller)
    {
        // Example: X1 becomes X2, and X2 becomes X1.
        switch (Player.CurrentAspectRatio)
        {
            case AspectRatio.X1:
                Player.CurrentAspectRatio = AspectRatio.X2;
                controller.MenuController.SetAspectRatio(AspectRatio.X2);
                controller.ViewerController.SetupAspectRatio(AspectRatio.X2);
                break;
            case AspectRatio.X2:
                Player.CurrentAspectRatio = AspectRatio.X1;
                controller.MenuController.SetAspectRatio(AspectRatio.X1);
                controller.ViewerController.SetupAspectRatio(AspectRatio.X1);
                break;
            default:
                // Any other AspectRatio value throws, so a new enum member needs its own case
                // here.
                throw new ArgumentOutOfRangeException();
        }
    }
}
