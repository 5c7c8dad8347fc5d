/*
 * Decision that triggers a reorient on a double back press, except in 360-degree and surround
 * modes, where it always returns false.
 */
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/ReorientByDoubleBack")]
public class ReorientByDoubleBackDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        switch (Viewer.CurrentViewMode)
        {
            case ViewMode.Normal2D:
            case ViewMode.Normal180:
            case ViewMode.SideBySide3D:
            case ViewMode.SideBySide180:
            case ViewMode.TopBottom3D:
            case ViewMode.Panorama:
            case ViewMode.TopBottom180:
            case ViewMode.None:
            default:
                // The flag is consumed here, read then cleared, so one double press yields true
                // only once; unlisted modes also land in this branch through default.
                bool clickedTwice = Back.ClickedTwice; 
                Back.ClickedTwice = false;
                return clickedTwice;
            case ViewMode.Normal360:
            case ViewMode.SideBySide360:
            case ViewMode.TopBottom360:
            case ViewMode.SurroundShot:
                return false;
        }
    }
}
