/*
 * Reads ViewerMenu.FilterButtonClicked and clears it, so one click makes only one Decide call
 * return true.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/Viewer/Menu/OpenFilter")]
public class OpenFilterActionDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var clicked = ViewerMenu.FilterButtonClicked;
        ViewerMenu.FilterButtonClicked = false;
        return clicked;
    }
}
