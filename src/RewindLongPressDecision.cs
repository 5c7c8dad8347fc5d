/*
 * Returns true for as long as the rewind long-press flag is set and the player's current file is a
 * Video; it clears nothing.
 */
using Quabevia;
using UnityEngine;
using VRGallery;

[CreateAssetMenuAttribute(menuName = "PluggableAI/Decisions/RewindLongPress")]
public class RewindLongPressDecision : Decision
{
    public override bool Decide(StateController controller)
    {
        return PlayerMenu.RewindLongPress && (Player.CurrentFile is Video);
    }
}
