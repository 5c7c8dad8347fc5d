/*
 * Turns off the viewer intro; the cast requires the running controller to be a
 * GalleryStateController.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/CloseViewerIntro")]
public class CloseViewerIntroAction : Action
{
    public override void Act(StateController controller)
    {
        GalleryStateController stateController = (GalleryStateController) controller;
        stateController.ViewerIntroController.TurnOffViewerIntro();
    }
}
