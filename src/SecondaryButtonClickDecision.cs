/*
 * True on the release of a secondary press whose press-down this decision saw; a release without a
 * recorded press-down returns false.
 */
using Solutions.InputManager.Scripts;
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/Input/SecondaryButtonClick")]
public class SecondaryButtonClickDecision : Decision
{
    /// <summary>
    /// Set on press-down and cleared on the matching release, so each press gives one true result.
    /// </summary>
    private bool _clickDown;

    public override bool Decide(StateController controller)
    {
        if (Solutions.InputManager.Scripts.InputManager.SecondaryActionDown)
        {
            _clickDown = true;
        }

        if (Solutions.InputManager.Scripts.InputManager.SecondaryActionUp && _clickDown)
        {
            _clickDown = false;
            return true;
        }
        
        return false;
    }
}
