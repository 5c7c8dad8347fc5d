/*
 * Action that rotates the reorient controller's parent container to the pointer ray's rotation,
 * re-centring content on the pointing direction.
 */
using Solutions.VRBasics.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Reorient")]
public class ReorientAction : Quabevia.Action
{
    public override void Act(StateController controller)
    {
        ReorientStateController reorientController = (ReorientStateController)controller;
        Transform container = reorientController.ReorientController.transform.parent;
        container.rotation = SmoothPointer.RayDirectionRotation;
    }
}
