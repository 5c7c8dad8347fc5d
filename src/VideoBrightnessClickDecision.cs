/*
 * Reports a brightness-button click once by reading and then clearing the MoreMenu flag, so one
 * click gives one true result.
 */
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/VideoBrightnessClick")]
public class VideoBrightnessClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool active = MoreMenu.BrightnessButtonClicked;
        MoreMenu.BrightnessButtonClicked = false;

        return active;
    }
}
