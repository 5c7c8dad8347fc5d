/*
 * Reads Viewer.AutoHideTimeout and clears it, so each timeout that AutoHide raises makes only one
 * Decide call return true.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/Viewer/AutoHide")]
public class AutoHideDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var timedOut = Viewer.AutoHideTimeout;
        Viewer.AutoHideTimeout = false;
        return timedOut;
    }
}
