/*
 * Shows the volume menu when the state machine runs this action; the controller must be a
 * GalleryStateController.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Actions/VolumeClick")]
public class VolumeClickAction : Quabevia.Action
{    
    public override void Act(StateController controller)
    {
        var galleryStateController = (GalleryStateController) controller;
        galleryStateController.VolumeMenuController.Show();
    }
}
