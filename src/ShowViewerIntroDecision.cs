/*
 * Returns a pending show-intro request once, clearing Viewer.ShowViewerIntro so later checks
 * return false.
 */
using Quabevia;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/ShowViewerIntro")]
public class ShowViewerIntroDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        bool showViewerIntro = Viewer.ShowViewerIntro;
        Viewer.ShowViewerIntro = false;

        return showViewerIntro;
    }
}
