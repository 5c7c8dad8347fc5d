/*
 * Toggles the viewer menu, treating an active back button as the sign that the menu is open.
 */
using Quabevia;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/ToggleMenu")]
public class ToggleMenuAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        ToggleMenu(stateController);
    }

    private static void ToggleMenu(GalleryStateController controller)
    {
        if (controller.BackUiController.isActiveAndEnabled)
        {
            // When the menu is open, the pointer is disabled and HideMenuAction does the hiding.
            SmoothPointer.PointerEnabled = false;
            HideMenuAction.HideMenu(controller);
        }
        else
        {
            SmoothPointer.PointerEnabled = true;
            // While loading is shown, only the pointer turns on and the menu stays hidden.
            // Otherwise the menu opens, subtitles move to the top and 3D is turned off.
            if (!controller.LoadingController.isActiveAndEnabled)
            {
                controller.MenuController.Show();
                controller.ViewerController.SetSubtitleImageAlignment(Alignment.Top);
                controller.CameraController.Set3DAvailable(false);
            }
        }
    }
}
