/*
 * Stops a double-tap zoom once the factor cannot move further in its current direction. For
 * example, zooming in at 2.5 or zooming out at 1 returns true.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/StopZoomByDoubleTap")]
public class StopZoomByDoubleTapDecision : Decision {

  public override bool Decide(StateController controller) {
    bool canZoomIn = Zoom.ZoomAmount < Zoom.MaxZoom && Zoom.IsZoomingIn;
    bool canZoomOut = Zoom.ZoomAmount > Zoom.MinZoom && !Zoom.IsZoomingIn;
    bool canImageChangeSize = canZoomIn || canZoomOut;

    return !canImageChangeSize;
  }
}
