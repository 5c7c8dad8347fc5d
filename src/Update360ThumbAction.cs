/*
 * Refreshes the viewer controller's angle view each time the state machine runs this action,
 * reached through the gallery controller cast.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Filter/Update360Thumb")]
public class Update360ThumbAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController galleryController = (GalleryStateController) controller;
        
        galleryController.ViewerController.UpdateAngleView();
    }
}
