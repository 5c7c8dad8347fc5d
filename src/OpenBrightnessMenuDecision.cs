/*
 * Reads ViewerMenu.BrightnessButtonClicked and clears it, so one click makes only one Decide call
 * return true.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/Viewer/Menu/OpenBrightnessMenu")]
public class OpenBrightnessMenuDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var clicked = ViewerMenu.BrightnessButtonClicked;
        ViewerMenu.BrightnessButtonClicked = false;
        return clicked;
    }
}
