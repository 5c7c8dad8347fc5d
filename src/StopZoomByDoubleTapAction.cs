/*
 * Finishes a double-tap zoom by hiding the gallery's minimap with an argument of 0.5f and then
 * resetting the minimap's position.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StopZoomByDoubleTap")]
public class StopZoomByDoubleTapAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    StopZoomByDoubleTap(gallerycontroller);
  }

  private static void StopZoomByDoubleTap(GalleryStateController controller) {
    controller.MinimapController.Hide(0.5f);
    controller.MinimapController.ResetPosition();
  }
}
