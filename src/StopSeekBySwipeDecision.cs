/*
 * Decision that ends a swipe seek when the touch is released or a reorient starts executing.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Seek/SeekBySwipe/StopSeekBySwipe")]
public class StopSeekBySwipeDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return InputManager.TouchUp || Reorient.Executing;
    }
}
