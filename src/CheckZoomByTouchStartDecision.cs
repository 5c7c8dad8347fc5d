/*
 * Detects a mostly vertical touch drag that starts a zoom. The touch-down frame records the start
 * point in shared Zoom state, and later frames measure the drag from that point. The same file and
 * reorient guards as the double-tap check apply first.
 */
using Quabevia;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

using InputManager = Solutions.InputManager.Scripts.InputManager;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/CheckZoomByTouchStart")]
public class CheckZoomByTouchStartDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        Content currentFile = Player.CurrentFile ?? Viewer.CurrentFile;
        bool isCorrupted = (currentFile as File)?.IsCorrupted ?? false;

        if (currentFile == null || isCorrupted ||
            (Viewer.CurrentFile is Video && Player.CurrentFile == null) || Reorient.Executing)
        {
            return false;
        }

        if (InputManager.TouchDown)
        {
            // On the down frame the start point is stored, the delta is reset and HasTouchedDown
            // becomes true. Returning false here means no zoom can begin before the touch moves.
            Zoom.LastTouchPosition = InputManager.TouchPosition;
            Zoom.DeltaTouch = Vector2.zero;
            Zoom.HasTouchedDown = InputManager.TouchDown;

            return false;
        }

        if (!(Viewer.CurrentViewMode == ViewMode.Normal2D ||
              Viewer.CurrentViewMode == ViewMode.SideBySide3D ||
              Viewer.CurrentViewMode == ViewMode.TopBottom3D))
        {
            return false;
        }

        Zoom.DeltaTouch = InputManager.TouchPosition - Zoom.LastTouchPosition;
        // The drag must exceed 0.2 in y, stay under 0.2 in x and lie more than 70 degrees from the
        // horizontal. E.g. (0.1, 0.5) is about 79 degrees and passes, while (0.15, 0.3) is about
        // 63 degrees and fails.
        bool isInZoomRange = Mathf.Abs(Zoom.DeltaTouch.y) > 0.2f && Mathf.Abs(Zoom.DeltaTouch.x) < 0.2f &&
                             Vector2.Angle(Zoom.DeltaTouch, new Vector2(Zoom.DeltaTouch.x, 0)) >
                             70f;

        // The touch must still be in progress, not on its release frame, and must follow a
        // recorded touch-down.
        return InputManager.IsTouching && !InputManager.TouchUp && Zoom.HasTouchedDown && isInZoomRange;
    }
}
