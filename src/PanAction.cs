using Quabevia;
using Solutions.InputManager.Scripts;
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Pan")]
public class PanAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    Pan(gallerycontroller);
  }

  private static void Pan(GalleryStateController controller) {
    // Ray movement is scaled by 15 to minimap units; depth is dropped so panning stays in the
    // plane.
    Vector3 dragDelta = (Zoom.LastRayPosition - SmoothPointer.RayPointPosition) * 15;
    dragDelta.z = 0;

    // Gaze input (the desktop editor controller) pans the opposite way to pointer controllers, so
    // the sign is flipped.
    bool isDesktop = InputManager.CurrentControllerType == ControllerType.EditorController;
    controller.MinimapController.Move(isDesktop ? -dragDelta : dragDelta);

    // Stores the ray position before clamping so the next frame's delta starts from here.
    Zoom.LastRayPosition = SmoothPointer.RayPointPosition;
    controller.MinimapController.KeepWithinBounds();
  }
}
