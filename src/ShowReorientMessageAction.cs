/*
 * Action that shows the reorient message without fading and starts its auto-hide timer, restarting
 * any pending one.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/ShowReorientMessage")]
public class ShowReorientMessageAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        ReorientStateController reorientController = (ReorientStateController) controller;

        reorientController.ReorientController.Show(false, null);
        reorientController.ReorientController.InvokeHide();
    }
}
