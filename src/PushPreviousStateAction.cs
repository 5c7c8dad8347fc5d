/*
 * Pushes the state that was just left, because TransitionToState runs before a transition's
 * actions, so a later move to StackState returns to it.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Actions/PushPreviousState")]
public class PushPreviousStateAction : Action
{
    public override void Act(StateController controller)
    {
        controller.PushToStack(controller.PreviousState);
    }
}
