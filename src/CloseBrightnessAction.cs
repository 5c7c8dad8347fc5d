/*
 * Closes the brightness controls by rebuilding the viewer menu from the current file, the view
 * mode and the viewer list's content count.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseBrightness")]
public class CloseBrightnessAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        HideBrightnessMenu(stateController);
    }

    private static void HideBrightnessMenu(GalleryStateController controller)
    {
        controller.MenuController.SetupViewerMenu(Viewer.CurrentFile, Viewer.CurrentViewMode,
            controller.ViewerListController.GetContentSize());
    }
}
