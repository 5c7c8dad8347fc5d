/*
 * Returns true while any viewer or player menu button flag is set. It clears none of them, which
 * leaves each flag for the per-button decisions that read and clear it.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/Viewer/Menu/MenubuttonClick")]
public class MenubuttonClickDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return ViewerMenu.BrightnessButtonClicked 
               || ViewerMenu.FilterButtonClicked
               || ViewerMenu.PlayButtonClicked
               || ViewerMenu.ReorientButtonClicked
               || ViewerMenu.SlideshowButtonClicked
               || ViewerMenu.ViewModeButtonClicked
               
               || PlayerMenu.RewindButtonClicked 
               || PlayerMenu.FastForwardButtonClicked 
               || PlayerMenu.MoreMenuButtonClicked
               || PlayerMenu.PlayPauseButtonClicked
               || PlayerMenu.VolumeButtonClicked
               || PlayerMenu.AspectRatioButtonClicked;
    }
}
