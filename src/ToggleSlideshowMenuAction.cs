/*
 * Toggles the slideshow menu, and with it the smooth pointer.
 */
using Solutions.ContentManaging.Models;
using UnityEngine;
using Solutions.VRBasics.Scripts;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/ToggleSlideshowMenu")]
public class ToggleSlideshowMenuAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;

        ToggleMenu(galleryController);
    }

    private static void ToggleMenu(GalleryStateController controller)
    {
        // An active menu is hidden and the pointer turned off; otherwise the menu is shown and the
        // pointer turned on.
        if (controller.MenuController.isActiveAndEnabled)
        {
            controller.MenuController.Hide();
            SmoothPointer.PointerEnabled = false;
        }
        else
        {
            controller.MenuController.Show();
            SmoothPointer.PointerEnabled = true;
        }
    }
}
