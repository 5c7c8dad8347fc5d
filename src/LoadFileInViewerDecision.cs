/*
 * Reads Viewer.CurrentFileUpdated and clears it, so each time the flag is set only one Decide call
 * returns true.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/Viewer/LoadFileInViewer")]
public class LoadFileInViewerDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var updated = Viewer.CurrentFileUpdated;
        Viewer.CurrentFileUpdated = false;
        return updated;
    }
}
