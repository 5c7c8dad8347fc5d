/*
 * Action that sets the reorient message's world rotation to the main camera's Euler angles,
 * turning the message toward the user's view.
 */
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/RotateReorientMessage")]
public class RotateReorientMessageAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        ReorientStateController reorientController = (ReorientStateController) controller;
        reorientController.ReorientController.SetMessageRotation(SmoothPointer.MainCameraRotation.eulerAngles);
    }
}
