/*
 * Decides when panning starts. It only allows a pan while zoomed past the minimum, and only after
 * the click button has been held longer than 1.5 seconds.
 */
using Quabevia;
using UnityEngine;

using InputManager = Solutions.InputManager.Scripts.InputManager;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/CheckPanStart")]
public class CheckPanStartDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        if (Zoom.ZoomAmount <= Zoom.MinZoom)
        {
            return false;
        }

        if (InputManager.ClickButtonDown)
        {
            // The press time is stamped on the down frame so later frames can measure the hold,
            // e.g. pressed at 10.0 and still held gives true from 11.5 on.
            Zoom.ClickStartTime = Time.time;
        }

        if (!InputManager.ClickButton)
        {
            return false;
        }

        float timeElapsed = Time.time - Zoom.ClickStartTime;

        return timeElapsed > 1.5f;
    }
}
