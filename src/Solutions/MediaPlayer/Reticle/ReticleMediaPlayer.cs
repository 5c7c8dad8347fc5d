/*
 * Supplies AndroidReticlePlayer as the player behaviour, passing this GameObject's name on to the
 * Java controller.
 */
using UnityEngine;

namespace Solutions.MediaPlayer.Reticle
{
    public class ReticleMediaPlayer : MediaPlayer
    {
        protected override MediaPlayerBehaviour Initialize()
        {
            return new AndroidReticlePlayer(gameObject.name);
        }
    }
}
