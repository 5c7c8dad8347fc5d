/*
 * Decision that detects a mostly horizontal swipe over a video and stores the result in the shared
 * seek flag.
 */
using Solutions.InputManager.Scripts;
using UnityEngine;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Seek/SeekBySwipe/IsSeekingBySwipe")]
public class IsSeekingBySwipeDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        // Example: scroll delta (4, 2) on a video with no reorient running gives true; (4, 6) is
        // too vertical and gives false.
        Seek.IsSeekingBySwipe = Mathf.Abs(InputManager.scrollDelta.x) >= 3 && Mathf.Abs(InputManager.scrollDelta.y) < 5 && !Reorient.Executing && Player.CurrentFile is VRGallery.Video;
        return Seek.IsSeekingBySwipe;
    }
}
