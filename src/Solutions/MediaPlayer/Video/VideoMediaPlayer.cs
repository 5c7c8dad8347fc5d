/*
 * Supplies its MediaPlayer with an AndroidVideoPlayer named after this game object.
 */
namespace Solutions.MediaPlayer.Video
{
    public class VideoMediaPlayer : MediaPlayer
    {
        protected override MediaPlayerBehaviour Initialize()
        {
            return new AndroidVideoPlayer(gameObject.name);
        }
    }
}
