/*
 * Reads PlayerMenu.VolumeButtonClicked and clears it, so one click makes only one Decide call
 * return true.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/VolumeClick")]
public class VolumeClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var clicked = PlayerMenu.VolumeButtonClicked;
        PlayerMenu.VolumeButtonClicked = false;
        return clicked;
    }
}
