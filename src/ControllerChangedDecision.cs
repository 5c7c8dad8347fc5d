/*
 * Reports a controller change once: the flag set by SetControllerChangedAction's handler is read
 * and then cleared, so one change gives one true result.
 */
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Input/ControllerChanged")]
public class ControllerChangedDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool hasControllerChanged = InputEvents.HasControllerChanged;
        InputEvents.HasControllerChanged = false;
        return hasControllerChanged;
    }
}
