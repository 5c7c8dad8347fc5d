/*
 * Hides the volume menu; the cast requires the running controller to be a GalleryStateController.
 */
using Quabevia;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(menuName = "PluggableAI/Actions/VolumeToVideoPlayer")]
public class VolumeToVideoPlayerAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;

        stateController.VolumeMenuController.Hide();
    }
}
