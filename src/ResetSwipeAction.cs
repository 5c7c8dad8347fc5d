/*
 * Detaches the swipe handler by setting the input manager's OnSwipe to null, so swipes invoke
 * nothing.
 */
using Quabevia;
using Solutions.InputManager.Scripts;
using UnityEngine;
using InputManager = Solutions.InputManager.Scripts.InputManager;

[CreateAssetMenu(menuName = "PluggableAI/Actions/Viewer/ResetSwipe")]
public class ResetSwipeAction : Action
{
    public override void Act(StateController controller)
    {
        InputManager.OnSwipe = null;
    }
}
