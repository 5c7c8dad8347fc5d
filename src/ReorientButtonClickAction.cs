/*
 * Shows the reorient view without a fade and sets Reorient.Executing, which both zoom decisions
 * check to refuse zooming meanwhile.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/Menu/ReorientButtonClick")]
public class ReorientButtonClickAction : Action
{
    public override void Act(StateController controller)
    {
        ReorientStateController stateController = (ReorientStateController) controller;
        stateController.ReorientController.Show(fade: false);
        Reorient.Executing = true;
    }
}
