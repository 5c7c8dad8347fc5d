/*
 * Reads Viewer.ClickedOut and clears it, so each click-out that ClickOutDetector raises makes only
 * one Decide call return true.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/Viewer/ClickOut")]
public class ClickOutDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var clickedOut = Viewer.ClickedOut;
        Viewer.ClickedOut = false;
        return clickedOut;
    }
}
