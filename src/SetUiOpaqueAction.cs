/*
 * Action that casts to the reorient state controller and switches its alpha controller to the
 * visible state.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/SetUiOpaque")]
public class SetUiOpaqueAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        ReorientStateController reorientStateController = (ReorientStateController)controller;
        reorientStateController.AlphaController.SetState(AlphaController.State.Visible, true);
    }
}
