/*
 * Detects a double tap for zooming: a click within 0.3 of the stored first-tap time is a double
 * tap, and any other click becomes the new first tap.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Zoom/StoryZoomByDoubleTap")]
public class StoryZoomByDoubleTapDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        if (!InputManager.ClickButtonDown)
        {
            return false;
        }

        // For example a first tap at 10.0 and a second at 10.2 differ by 0.2, which is under 0.3,
        // so this returns true and FirstTapTime stays at 10.0.
        if (Time.time - Zoom.FirstTapTime < 0.3f)
        {
            return true;
        }

        // A tap 0.3 or later after the stored one restarts the pair from this time.
        Zoom.FirstTapTime = Time.time;
        return false;
    }
}
