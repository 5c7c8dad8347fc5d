/*
 * Placeholder GIF player in which every override does nothing or returns zero or false, matching
 * the base defaults. Prepare loads nothing and this class raises no callback, so listeners never
 * receive a texture or a prepared event from it.
 */
using UnityEngine;

namespace Solutions.MediaPlayer.Gif
{
    public class UnityGifPlayer : MediaPlayerBehaviour
    {
        public UnityGifPlayer()
        {
        }

        public override double GetCurrentTime()
        {
            return 0;
        }

        public override double GetTotalTime()
        {
            return 0;
        }

        public override bool IsLooping()
        {
            return false;
        }

        /// <summary>
        /// Always false, so callers see this player as stopped regardless of any Pause or Resume
        /// call.
        /// </summary>
        public override bool IsPlaying()
        {
            return false;
        }

        public override bool IsSeek()
        {
            return false;
        }

        public override void OnPlayerStateChanged_VideoService(string state)
        {
        }

        public override void Pause()
        {
        }

        public override void Prepare(string path, int width, int height, string subtitle, string mimeType, double duration, double startPosition)
        {
        }

        public override void Release()
        {
        }

        public override void Resume()
        {
        }

        public override void SeekTo(double time, int type = 0)
        {
        }

        public override void SetLooping(bool loop)
        {
        }

        public override void SetSeekSpeed(int speed)
        {
        }

        public override void Update()
        {
        }
    }
}
