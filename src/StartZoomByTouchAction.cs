/*
 * Records the current touch position as the starting point of a touch zoom. This makes
 * ZoomByTouchAction's first delta measure from where the touch began.
 */
using Quabevia;
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/StartZoomByTouch")]
public class StartZoomByTouchAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    StartZoomByTouch(gallerycontroller);
  }

  private static void StartZoomByTouch(GalleryStateController controller) {
    Zoom.LastTouchPosition = InputManager.TouchPosition;
  }
}
