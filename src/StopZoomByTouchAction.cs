/*
 * Ends a touch zoom by hiding the minimap and clearing the shared touched-down flag in Zoom.
 */
using Quabevia;
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StopZoomByTouch")]
public class StopZoomByTouchAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    StopZoomByTouch(gallerycontroller);
  }

  private static void StopZoomByTouch(GalleryStateController controller) {
    controller.MinimapController.Hide();
    Zoom.HasTouchedDown = false;
  }
}
