/*
 * Supplies AndroidGifPlayer, created with this GameObject's name, as the player behaviour.
 */
namespace Solutions.MediaPlayer.Gif
{
    public class GifMediaPlayer : MediaPlayer
    {
        protected override MediaPlayerBehaviour Initialize()
        {
            return new AndroidGifPlayer(gameObject.name);
        }
    }
}
