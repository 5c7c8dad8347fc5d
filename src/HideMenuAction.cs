/*
 * Hides the viewer menu and its More sub-menu and turns the smooth pointer off. It then reapplies
 * the saved subtitle alignment and allows 3D mode again. HideMenu is public and static, so it can
 * be called without an action instance.
 */
using Quabevia;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.Events;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/Viewer/Menu/HideMenu")]
public class HideMenuAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        HideMenu(galleryStateController);    
    }
    
    public static void HideMenu(GalleryStateController controller)
    {
        controller.MenuController.Hide();
        controller.MoreSubMenuController.Hide();
        // The pointer is off once the menu is gone.
        SmoothPointer.PointerEnabled = false;

        // Subtitle alignment comes from prefs and defaults to Center (-25) when nothing was saved.
        var alignment = (Alignment) PlayerPrefs.GetInt("AlignmentKey", (int) Alignment.Center);
        controller.ViewerController.SetSubtitleImageAlignment(alignment);
        controller.CameraController.Set3DAvailable(true);
    }   
}
