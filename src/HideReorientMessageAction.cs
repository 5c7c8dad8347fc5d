/*
 * Action that casts to the reorient state controller, hides the reorient message without fading,
 * zeroes its local rotation and clears the reorient-executing flag.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/HideReorientMessage")]
public class HideReorientMessageAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        ReorientStateController reorientStateController = (ReorientStateController) controller;

        HideReorientMessage(reorientStateController);
    }

    private static void HideReorientMessage(ReorientStateController stateController)
    {
        stateController.ReorientController.Hide(false);
        stateController.ReorientController.SetMessageLocalRotation(Vector3.zero);
        // Clearing this lets the swipe-seek decisions stop treating a reorient as in progress.
        Reorient.Executing = false;
    }
}
