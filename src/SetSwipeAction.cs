/*
 * Enables swipes by assigning the shared InputEvents swipe handler to the input manager's OnSwipe.
 */
using Quabevia;
using UnityEngine;

using InputManager = Solutions.InputManager.Scripts.InputManager;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/SetSwipe")]
public class SetSwipeAction : Action
{
    public override void Act(StateController controller)
    {
        InputManager.OnSwipe = InputEvents.OnSwipeEvent;
    }
}
