/*
 * Reads PlayerMenu.PlayPauseButtonClicked and clears it, so one click makes only one Decide call
 * return true.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/VideoPlayPauseClick")]
public class VideoPlayPauseClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        var clicked = PlayerMenu.PlayPauseButtonClicked;
        PlayerMenu.PlayPauseButtonClicked = false;
        return clicked;
    }
}
