/*
 * Begins a double-tap zoom by picking its direction and removing the swipe handler, so a swipe
 * does not fire during the zoom.
 */
using Quabevia;
using Solutions.InputManager.Scripts;
using UnityEngine;
using InputManager = Solutions.InputManager.Scripts.InputManager;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Zoom/StartZoomByDoubleTap")]
public class StartZoomByDoubleTapAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        
        StartZoomByDoubleTap(stateController);
    }

    private static void StartZoomByDoubleTap(GalleryStateController controller)
    {
        // True unless the zoom is already at MaxZoom. At the maximum the flag is false, so the
        // double tap does not zoom in further.
        Zoom.IsZoomingIn = Zoom.ZoomAmount < Zoom.MaxZoom;
        InputManager.OnSwipe = null;
    }
}
