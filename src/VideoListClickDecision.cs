/*
 * Reports a video-list button click once: the MoreMenu flag is read and then cleared before
 * returning.
 */
using Solutions.SAnalytics;
using CreateAssetMenuAttribute = UnityEngine.CreateAssetMenuAttribute;

[UnityEngine.CreateAssetMenu(menuName = "PluggableAI/Decisions/VideoListClick")]
public class VideoListClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool active = MoreMenu.VideoListButtonClicked;
        MoreMenu.VideoListButtonClicked = false;

        return active;
    }
}
