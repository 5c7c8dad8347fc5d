/*
 * Detects a double tap for zooming by comparing each new click with the time of the previous first
 * tap kept in Zoom.FirstTapTime.
 */
using Quabevia;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

using InputManager = Solutions.InputManager.Scripts.InputManager;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/Zoom/CheckZoomByDoubleTap")]
public class CheckZoomByDoubleTapDecision : Decision
{
    /// <summary>
    /// Returns true on a second click within 0.25 seconds, in a flat (2D or 3D) mode, on a valid file.
    /// </summary>
    public override bool Decide(StateController controller)
    {
        // The player's file takes precedence over the viewer's. Zooming is blocked by any of
        // these: no file, a corrupted file, a video with no player file, or a reorient in
        // progress.
        Content currentFile = Player.CurrentFile ?? Viewer.CurrentFile;
        bool isCorrupted = (currentFile as File)?.IsCorrupted ?? false;
        if (currentFile == null || isCorrupted ||
            (Viewer.CurrentFile is Video && Player.CurrentFile == null) || Reorient.Executing)
        {
            return false;
        }

        // Clicks while the pointer is over a PointerInDetector element are ignored, so they
        // neither zoom nor open a new tap window.
        if (!InputManager.ClickButtonDown || PointerInDetector.PointerIn)
        {
            return false;
        }
        
        if (!(Viewer.CurrentViewMode == ViewMode.Normal2D ||
              Viewer.CurrentViewMode == ViewMode.SideBySide3D ||
              Viewer.CurrentViewMode == ViewMode.TopBottom3D))
        {
            return false;
        }

        // E.g. a first tap at 5.00 stores 5.00, and a tap at 5.20 gives 0.20 < 0.25, so it returns
        // true. A tap at 5.40 would instead become the new first tap.
        if (Time.time - Zoom.FirstTapTime < 0.25f)
        {
            return true;
        }

        Zoom.FirstTapTime = Time.time;
        return false;
    }
}
