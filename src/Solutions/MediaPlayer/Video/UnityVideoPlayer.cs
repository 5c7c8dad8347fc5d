/*
 * Wraps Unity's VideoPlayer, plus an AudioSource that carries its sound, behind the
 * MediaPlayerBehaviour interface. Prepare points the player at a url and subscribes the prepare
 * and seek handlers. When preparation completes, the length is stored, a fresh render texture is
 * created and announced, and playback begins. Update hands the current target texture to
 * listeners, and Release unsubscribes the handlers and destroys that texture.
 */
using System;
using UnityEngine;
using UnityEngine.Video;
using Debug = UnityEngine.Debug;

namespace Solutions.MediaPlayer.Video
{
    public class UnityVideoPlayer : MediaPlayerBehaviour
    {
        private VideoPlayer videoPlayer;
        private double totalTime;
        private AudioSource audioEmitter;
        private bool isSeek = false;

        public UnityVideoPlayer(GameObject gameObject)
        {
            // Audio track 0 is routed into audioEmitter, so Pause, Resume and Stop handle the
            // video and the audio source together.
            videoPlayer = gameObject.AddComponent<VideoPlayer>();
            audioEmitter = gameObject.AddComponent<AudioSource>();
            videoPlayer.renderMode = VideoRenderMode.RenderTexture;
            videoPlayer.playOnAwake = false;
            // Reaching the end of the clip fires OnCompleted, including on each pass while
            // looping.
            videoPlayer.loopPointReached += player => { OnCompleted?.Invoke(); };
            audioEmitter.playOnAwake = false;
            videoPlayer.SetTargetAudioSource(0, audioEmitter);
            videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        }

        public override bool IsLooping()
        {
            return videoPlayer.isLooping;
        }

        public override void SetLooping(bool loop)
        {
            videoPlayer.isLooping = loop;
        }

        public override bool IsPlaying()
        {
            return videoPlayer.isPlaying;
        }

        public override void SetSeekSpeed(int speed)
        {
            // Zero means normal speed; otherwise the speed is doubled: 1 gives 2, -1 gives -2, and
            // 3 gives 6.
            videoPlayer.playbackSpeed = speed != 0 ? speed * 2 : 1;
        }

        public override double GetCurrentTime()
        {
            return videoPlayer.time;
        }

        public override double GetTotalTime()
        {
            // Stays 0 until the first preparation completes.
            return totalTime;
        }

        public override bool IsSeek()
        {
            return isSeek;
        }

        /// <summary>
        /// Removing before adding keeps exactly one handler of each event across repeated calls, and
        /// Release removes them. The ".jpg" substring is removed from the path before it is used as
        /// the url.
        /// </summary>
        public override void Prepare(string path, int width, int height, string subtitle, string mimeType, double duration,
            double startPosition)
        {
            // Any running playback is stopped before the url is replaced.
            if (IsPlaying())
            {
                Stop();
            }

            path = path.Replace(".jpg", String.Empty);
            videoPlayer.url = path;
            videoPlayer.prepareCompleted -= OnVideoPrepared;
            videoPlayer.prepareCompleted += OnVideoPrepared;
            videoPlayer.seekCompleted -= SeekCompleted;
            videoPlayer.seekCompleted += SeekCompleted;
            videoPlayer.Prepare();
        }

        public override void Pause()
        {
            if (!videoPlayer.isPlaying) return;

            videoPlayer.Pause();
            audioEmitter.Pause();
        }

        public override void Resume()
        {
            if (videoPlayer.isPlaying) return;

            videoPlayer.Play();
            audioEmitter.Play();
        }

        public override void Release()
        {
            if (IsPlaying())
            {
                Stop();
            }

            videoPlayer.prepareCompleted -= OnVideoPrepared;
            videoPlayer.seekCompleted -= SeekCompleted;
            videoPlayer.targetMaterialRenderer = null;
            videoPlayer.targetMaterialProperty = null;
            // The render texture is created in OnVideoPrepared, so it is destroyed here as well as
            // being unassigned.
            if (videoPlayer.targetTexture != null) UnityEngine.Object.Destroy(videoPlayer.targetTexture);
            videoPlayer.targetTexture = null;
        }

        public override void SeekTo(double time, int type = 0)
        {
            // Stays true until the seekCompleted handler clears it, or until Stop runs during
            // playback.
            isSeek = true;
            videoPlayer.time = time;
        }

        public override void Update()
        {
            // Called every update, even before preparation, when the target texture may still be
            // null.
            OnTextureUpdate?.Invoke(videoPlayer.targetTexture);
        }

        private void Stop()
        {
            // Stop does nothing when playback is not running, so isSeek is then left as it is.
            if (!videoPlayer.isPlaying) return;

            videoPlayer.Stop();
            isSeek = false;
            audioEmitter.Stop();
        }

        private void OnVideoPrepared(VideoPlayer vPlayer)
        {
            // Duration is the video's length, floored to whole seconds. For example, 33.4 s gives 33.
            totalTime = Mathf.FloorToInt((float) videoPlayer.length);
            // The render texture matches the decoded video size and replaces the previous one,
            // which is destroyed. The texture is announced before OnPrepared so that listeners
            // already have it.
            if (videoPlayer.targetTexture != null) UnityEngine.Object.Destroy(videoPlayer.targetTexture);
            videoPlayer.targetTexture = CreateRenderTexture(vPlayer.texture.width, vPlayer.texture.height);
            OnTargetTextureChanged?.Invoke(videoPlayer.targetTexture, 0);
            OnPrepared?.Invoke();
            videoPlayer.Play();
        }

        private void SeekCompleted(VideoPlayer vPlayer)
        {
            isSeek = false;
            OnSeekCompleted?.Invoke();
        }

        private RenderTexture CreateRenderTexture(int width, int height)
        {
            return new RenderTexture(width, height, 16, RenderTextureFormat.ARGB32);
        }

        private void OnApplicationPause(bool appWasPaused)
        {
            if (videoPlayer != null)
            {
                // True pauses and false resumes; both return early when the player is already in
                // that state.
                if (appWasPaused)
                    Pause();
                else
                    Resume();
            }
        }

        private void OnDestroy()
        {
            // Destroying the object releases playback and frees the render texture.
            Release();
        }
    }
}
