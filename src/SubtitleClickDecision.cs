/*
 * Reports a subtitle-button click once: the MoreMenu flag is read and then cleared, so one click
 * gives one true result.
 */
using Solutions.ContentManaging;
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/SubtitleButtonClick")]
public class SubtitleClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool active = MoreMenu.SubtitleButtonClicked;
        MoreMenu.SubtitleButtonClicked = false;

        return active;
    }
}
