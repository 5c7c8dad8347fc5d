/*
 * Fires once for each hold of the secondary action that lasts more than 1.2 seconds. Press-down
 * records the start time, release disarms the decision, and _triggered blocks repeats within one
 * hold.
 */
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Input/LongPress")]
public class LongPressDecision : Decision
{
    private float _startTime;
    private const float TriggerTime = 1.2f;
    /// <summary>
    /// Starts true so nothing fires before the first press-down is seen.
    /// </summary>
    private bool _triggered = true;

    public override bool Decide(StateController controller)
    {
        if (Solutions.InputManager.Scripts.InputManager.SecondaryActionDown)
        {
            _startTime = UnityEngine.Time.time;
            _triggered = false;
        }

        if (Solutions.InputManager.Scripts.InputManager.SecondaryActionUp)
        {
            _triggered = true;
        }

        if (Solutions.InputManager.Scripts.InputManager.SecondaryAction &&
            UnityEngine.Time.time - _startTime > TriggerTime && !_triggered)
        {
            // These blocked states return false without disarming, so a hold that outlasts them
            // still fires once they end.
            if (Reorient.Executing || Loading.Executing || Seek.IsSeeking ||
                (Viewer.CurrentFile != null && Viewer.CurrentFile.IsCorrupted))
            {
                return false;
            }
            
            _triggered = true;
            return true;
        }

        return false;
    }
}
