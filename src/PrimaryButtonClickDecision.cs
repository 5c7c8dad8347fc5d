/*
 * True on each check where the input manager reports the primary action pressed down; no state is
 * kept between checks.
 */
using Solutions.InputManager.Scripts;
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/PrimaryButtonClick")]
public class PrimaryButtonClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return Solutions.InputManager.Scripts.InputManager.PrimaryActionDown;
    }
}
