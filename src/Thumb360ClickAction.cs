/*
 * Rotates the viewer to the angle stored in Viewer.CurrentAngleView.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Thumb360Click")]
public class Thumb360ClickAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        
        stateController.ViewerController.RotateViewer(Viewer.CurrentAngleView);
    }
}
