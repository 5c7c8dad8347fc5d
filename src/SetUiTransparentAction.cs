/*
 * Counterpart of the opaque action: it switches the reorient state controller's alpha controller
 * to the faded state.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/SetUiTransparent")]
public class SetUiTransparentAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        ReorientStateController reorientStateController = (ReorientStateController)controller;
        reorientStateController.AlphaController.SetState(AlphaController.State.Faded, true);
    }
}
