/*
 * Switches the viewer menu to its brightness context. The slider is refreshed before the context
 * changes.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/Viewer/Menu/OpenBrightnessMenu")]
public class OpenBrightnessMenuAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        // The cast throws if the controller is not a GalleryStateController.
        var galleryStateController = (GalleryStateController) controller;
        ShowViewerBrightnessMenu(galleryStateController);   
    }

    private static void ShowViewerBrightnessMenu(GalleryStateController controller)
    {
        controller.MenuController.RefreshBrightnessSlider();
        controller.MenuController.SetContext(MenuView.Context.ViewerBrightness);
    }
}
