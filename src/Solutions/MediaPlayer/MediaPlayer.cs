/*
 * A Unity component that wraps a MediaPlayerBehaviour, which a subclass creates the first time any
 * member needs it, and forwards playback commands, queries and callback assignments to it. Each
 * frame, Update reports timeline progress while playing or seeking, reports buffer progress, then
 * lets the behaviour run its own update. Release shuts the behaviour down and clears part of the
 * callbacks. The string-argument methods pass events from a video service straight through.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Solutions.MediaPlayer
{
    public abstract class MediaPlayer : MonoBehaviour
    {
        protected MediaPlayerBehaviour behaviour;

        /// <summary>
        /// Every member goes through this getter, so Initialize runs on first access and again only
        /// while the field is still null.
        /// </summary>
        private MediaPlayerBehaviour Behaviour
        {
            get
            {
                if (behaviour == null)
                {
                    behaviour = Initialize();
                }
                return behaviour;
            }
        }

        /// <summary>
        /// Subclasses build the concrete behaviour here; it may run from any public member or from
        /// the first Update, not at a fixed point.
        /// </summary>
        protected abstract MediaPlayerBehaviour Initialize();

        public int MaxTextureDimension
        {
            get { return Behaviour.MaxTextureDimension; }
            set { Behaviour.MaxTextureDimension = value; }
        }

        /// <summary>
        /// These callbacks are write-only, and assigning one replaces the behaviour's delegate
        /// instead of adding to it.
        /// </summary>
        public UnityAction OnPause {set { Behaviour.OnPause = value; }}
        public UnityAction OnRelease {set { Behaviour.OnRelease = value; }}
        public UnityAction OnResume { set { Behaviour.OnResume = value; } }
        public UnityAction<String> OnError {set { Behaviour.OnError = value; }}
        public UnityAction OnFatalError {set { Behaviour.OnFatalError = value; }}
        public UnityAction OnPrepared { set { Behaviour.OnPrepared = value; } }
        public UnityAction OnCompleted { set { Behaviour.OnCompleted = value; } }
        public UnityAction OnSeekCompleted { set { Behaviour.OnSeekCompleted = value; } }
        public UnityAction<double, double, bool> OnUpdateTimeline { set { Behaviour.OnUpdateTimeline = value; } }
        public UnityAction<double, double> OnBufferUpdate { set { Behaviour.OnBufferUpdate = value; } }
        public UnityAction<Texture, int> OnTargetTextureChanged { set { Behaviour.OnTargetTextureChanged = value; } }
        public UnityAction<Texture> OnTextureUpdate { set { Behaviour.OnTextureUpdate = value; } }
        public UnityAction OnUpdateSensor { set { Behaviour.OnUpdateSensor = value; } }
        public UnityAction OnAudioChange { set { Behaviour.OnAudioChange = value; } }

        public bool Looping
        {
            get { return Behaviour.IsLooping(); }
            set { Behaviour.SetLooping(value); }
        }

        public bool IsSeek { get { return Behaviour.IsSeek(); } }
        public bool IsPlaying { get { return Behaviour.IsPlaying(); } }

        public double CurrentTime { get { return Behaviour.GetCurrentTime(); } }
        public double BufferTime { get { return Behaviour.GetBufferTime(); } }
        public double TotalTime { get { return Behaviour.GetTotalTime(); } }

        public void Prepare(string path = null, int width = 0, int height = 0, string subtitle = null, string mimeType = null, double duration = 0, double startPosition = 0)
        {
            Behaviour.Prepare(path, width, height, subtitle, mimeType, duration, startPosition);
        }

        public void Pause()
        {
            Behaviour.Pause();
        }

        public void SetPlaybackSpeed(int speed)
        {
            Behaviour.SetSeekSpeed(speed);
        }

        public void SetVolume(float volume)
        {
            Behaviour.SetVolume(volume);
        }

        public void Resume()
        {
            Behaviour.Resume();
        }

        /// <summary>
        /// The behaviour is released first; then seven callbacks are nulled, while OnRelease,
        /// OnResume, OnError, OnFatalError, OnTextureUpdate, OnUpdateSensor and OnAudioChange stay
        /// set and the same behaviour instance is kept.
        /// </summary>
        public void Release()
        {
            Behaviour.Release();
            OnPause = null;
            OnPrepared = null;
            OnCompleted = null;
            OnSeekCompleted = null;
            OnUpdateTimeline = null;
            OnBufferUpdate = null;
            OnTargetTextureChanged = null;
        }

        public void SeekTo(double time)
        {
            // Uses seek type 0.
            Behaviour.SeekTo(time, 0);
        }

        public void SeekTo(double time, int type)
        {
            Behaviour.SeekTo(time, type);
        }
        
        /// <summary>
        /// Runs once per frame while the GameObject is active. The timeline callback gets current
        /// time, total time and the seek flag only while playing or seeking, but the buffer
        /// callback gets total and buffered time every frame.
        /// </summary>
        void Update()
        {
            if (IsPlaying || IsSeek)
            {
                if (Behaviour.OnUpdateTimeline != null)
                {
                    Behaviour.OnUpdateTimeline(CurrentTime, TotalTime, IsSeek);
                }
            }

            if (Behaviour.OnBufferUpdate != null)
            {
                Behaviour.OnBufferUpdate(TotalTime, BufferTime);
            }

            Behaviour.Update();
        }
       
        /// <summary>
        /// Deactivating the GameObject stops Update, so no timeline or buffer callbacks fire until
        /// it is active again.
        /// </summary>
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// These three methods take one string and only forward it; the behaviour interprets it.
        /// </summary>
        public void OnMediaPlayerError_VideoService(string msg)
        {
            Behaviour.OnMediaPlayerError_VideoService(msg);
        }

        public void OnPlayerStateChanged_VideoService(string state)
        {
            Behaviour.OnPlayerStateChanged_VideoService(state);
        }

        public void On3dAudioEnableChanged_VideoService(string state)
        {
            Behaviour.On3dAudioEnableChanged_VideoService(state);
        }

        public void UpdateSensor(int x, int y, int z)
        {
            Behaviour.UpdateSensor(x, y, z);
        }
    }
}
