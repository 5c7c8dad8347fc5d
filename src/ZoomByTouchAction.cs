/*
 * Zooms from vertical touch movement each frame. The change in touch y since the last call, times
 * 2.5, is added to the shared factor, which is clamped to 1 to 2.5. The viewer and minimap are
 * then resized to match.
 */
using Quabevia;
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ZoomByTouch")]
public class ZoomByTouchAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    ZoomByTouch(gallerycontroller);
  }

  private static void ZoomByTouch(GalleryStateController controller) {
    Vector2 touchDelta = InputManager.TouchPosition - Zoom.LastTouchPosition;
    // Storing the position every frame keeps each delta incremental; for example, a y change of
    // 0.2 adds 0.5 to the factor.
    Zoom.LastTouchPosition = InputManager.TouchPosition;

    Zoom.ZoomAmount += touchDelta.y * 2.5f;
    Zoom.ZoomAmount = Mathf.Clamp(Zoom.ZoomAmount, Zoom.MinZoom, Zoom.MaxZoom);

    controller.ViewerController.SetViewerSize(Zoom.InitialSize * Zoom.ZoomAmount);
    controller.MinimapController.SetMinimapSize(Zoom.InitialSize * Zoom.ZoomAmount);
    controller.MinimapController.KeepWithinBounds();
    controller.ViewerController.UpdateSubtitleAlignment();
  }
}
