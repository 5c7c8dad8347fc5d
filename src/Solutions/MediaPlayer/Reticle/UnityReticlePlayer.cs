/*
 * Plays a reticle video with Unity's VideoPlayer, which is added to the given GameObject with
 * audio off and output to a render texture. Prepare strips .jpg from the path and starts
 * asynchronous preparation. OnVideoPrepared then creates the render texture, raises
 * OnTargetTextureChanged and OnPrepared, and leaves the player paused. Release stops playback,
 * unhooks the callback and destroys the texture.
 */
using UnityEngine;
using UnityEngine.Video;

namespace Solutions.MediaPlayer.Reticle
{
    public class UnityReticlePlayer : MediaPlayerBehaviour
    {
        private VideoPlayer videoPlayer;

        public UnityReticlePlayer(GameObject gameObject)
        {
            videoPlayer = gameObject.AddComponent<VideoPlayer>();
            videoPlayer.renderMode = VideoRenderMode.RenderTexture;
            videoPlayer.playOnAwake = false;
            videoPlayer.audioOutputMode = VideoAudioOutputMode.None;
        }

        public override void Prepare(string path, int width, int height, string subtitle, string mimeType,
            double duration, double startPosition)
        {
            if (videoPlayer.isPrepared)
                videoPlayer.Stop();

            // Removes every .jpg occurrence, so clip.mp4.jpg becomes clip.mp4.
            path = path.Replace(".jpg", string.Empty);
            videoPlayer.url = path;
            // Unsubscribing first keeps repeated Prepare calls from attaching OnVideoPrepared more
            // than once.
            videoPlayer.prepareCompleted -= OnVideoPrepared;
            videoPlayer.prepareCompleted += OnVideoPrepared;
            videoPlayer.Prepare();
        }

        public override void Release()
        {
            if (videoPlayer.isPrepared) videoPlayer.Stop();
            videoPlayer.prepareCompleted -= OnVideoPrepared;
            videoPlayer.targetMaterialRenderer = null;
            videoPlayer.targetMaterialProperty = null;
            if (videoPlayer.targetTexture != null) Object.Destroy(videoPlayer.targetTexture);
            videoPlayer.targetTexture = null;
        }

        public override void SeekTo(double time, int type = 0)
        {
            videoPlayer.time = time;
        }

        private void OnVideoPrepared(VideoPlayer vPlayer)
        {
            // The render target matches the decoded size, so it is known only after preparation. It
            // replaces the previous one, which is destroyed.
            if (videoPlayer.targetTexture != null) Object.Destroy(videoPlayer.targetTexture);
            videoPlayer.targetTexture = CreateRenderTexture(vPlayer.texture.width, vPlayer.texture.height);
            if (OnTargetTextureChanged != null) OnTargetTextureChanged(videoPlayer.targetTexture, 0);
            if (OnPrepared != null) OnPrepared();
            // Play followed at once by Pause leaves the video paused when preparation completes.
            videoPlayer.Play();
            videoPlayer.Pause();
        }

        private RenderTexture CreateRenderTexture(int width, int height)
        {
            // Uses a 16-bit depth buffer and ARGB32 colour, sized to the decoded frame.
            return new RenderTexture(
                width,
                height,
                16,
                RenderTextureFormat.ARGB32);
        }

        private void OnDestroy()
        {
            Release();
        }
    }
}
