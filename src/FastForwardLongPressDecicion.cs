/*
 * The flag is not cleared here, so this stays true while the long-press flag is set and the
 * current file is a Video.
 */
using UnityEngine;
using VRGallery;

[CreateAssetMenu(menuName = "PluggableAI/Decisions/FastForwardLongPress")]
public class FastForwardLongPressDecicion : Decision
{
    public override bool Decide(StateController controller)
    {
        return PlayerMenu.FastForwardLongPress && Player.CurrentFile is Video;
    }
}
