/*
 * Enters pan mode. It records the current ray point in Zoom.LastRayPosition as the pan's start and
 * enables the pointer. It then switches the cursor to the drag-zoom state, hides the menu and back
 * button, and shows the minimap.
 */
using Quabevia;
using Solutions.VRBasics.Scripts;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Zoom/StartPan")]
public class StartPanAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        StartPan(stateController);
    }

    private static void StartPan(GalleryStateController controller)
    {
        Zoom.LastRayPosition = SmoothPointer.RayPointPosition;
        SmoothPointer.PointerEnabled = true;

        CursorController.SetState(CursorController.State.DragZoom);

        controller.MenuController.Hide();
        controller.BackUiController.Hide();

        controller.MinimapController.Show();
    }
}
