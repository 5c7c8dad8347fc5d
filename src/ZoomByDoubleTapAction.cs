/*
 * Runs one frame of a double-tap zoom. It steps the shared zoom factor in or out and resizes the
 * viewer and minimap to the initial size times that factor. It then glides the minimap back toward
 * the centre and moves the viewer to match.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ZoomByDoubleTap")]
public class ZoomByDoubleTapAction : Action {

  public override void Act(StateController controller) {
    GalleryStateController gallerycontroller = (GalleryStateController)controller;
    ZoomByDoubleTap(gallerycontroller);
  }

  private static void ZoomByDoubleTap(GalleryStateController controller) {
    // The factor changes by 2 per second, so a full zoom from 1 to 2.5 takes 0.75 seconds.
    Zoom.ZoomAmount += (Zoom.IsZoomingIn ? 1 : -1) * Time.deltaTime * 2f;
    KeepZoomWithinLimits();

    controller.ViewerController.SetViewerSize(Zoom.InitialSize * Zoom.ZoomAmount);
    controller.ViewerController.UpdateSubtitleAlignment();
    controller.MinimapController.SetMinimapSize(Zoom.InitialSize * Zoom.ZoomAmount);
    controller.MinimapController.KeepWithinBounds();

    Vector3 position = controller.MinimapController.GetLocalPosition();
    Vector3 targetPosition = new Vector3(0, 0, position.z);
    // Within 0.5 units of the centre the minimap is left alone and the viewer is not repositioned.
    bool positionDiffers = (position - targetPosition).magnitude >= 0.5f;

    if (positionDiffers) {
      // The minimap moves at up to 100 units per second and never passes the centre.
      controller.MinimapController.SetPosition(Vector3.MoveTowards(position, targetPosition, 100 * Time.deltaTime));
      UpdateImagePosition(controller);
    }
  }

  private static void UpdateImagePosition(GalleryStateController controller) {
    float aspectRatio = controller.MinimapController.GetAspectRatio();
    Vector3 minimapInversePosition = - controller.MinimapController.GetLocalPosition();

    // The viewer moves opposite to the minimap at 30 times its offset, scaled on one axis by the
    // aspect ratio. For aspect 2 and a minimap offset of (1,1,0), the viewer goes to (-30,-15,0).
    Vector3 viewerPosition = minimapInversePosition * 30;
    if (aspectRatio >= 1.0f) { viewerPosition.y /= aspectRatio; }
    else { viewerPosition.x *= aspectRatio; }

    viewerPosition.z = 0;

    controller.ViewerController.SetViewer2DPosition(viewerPosition);
  }

  private static void KeepZoomWithinLimits() {
    if (Zoom.ZoomAmount > Zoom.MaxZoom) { Zoom.ZoomAmount = Zoom.MaxZoom; }
    else if (Zoom.ZoomAmount < Zoom.MinZoom) { Zoom.ZoomAmount = Zoom.MinZoom; }
  }
}
