/*
 * Action that sets the global reorient-executing flag to its serialized value and logs the new
 * value.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Reorient/SetReorientExecuting")]
public class SetReorientExecutingAction : Quabevia.Action
{
    [SerializeField] private bool _executing;

    public override void Act(StateController controller)
    {
        Reorient.Executing = _executing;
        Debug.Log("Reorient.Executing: " + Reorient.Executing);
    }
}
