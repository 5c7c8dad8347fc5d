/*
 * Plays video through a Java-side video controller reached over JNI and shows the frames in a
 * Unity texture held by a SurfaceManager. Prepare stores the url, subtitle and mime type, then
 * asks the controller for the video dimensions. Playback starts only when a
 * "normal_got_video_dimensions" state string for that same url arrives in
 * OnPlayerStateChanged_VideoService: the surface and texture are built, and startMovie is called.
 * A later "normal_render_start" marks the player prepared. From then on Update pushes frames to
 * listeners and, once the position has moved, announces the texture. The flags isPlaying, isSeek,
 * isPrepared and startedVideo are shared between the state handler, the control methods and
 * Update.
 */
using System;
using UnityEngine;

namespace Solutions.MediaPlayer.Video
{
    public class AndroidVideoPlayer : MediaPlayerBehaviour
    {
        /// <summary>
        /// Owns the native surface and the Unity texture that the decoded frames are written into.
        /// </summary>
        private readonly SurfaceManager surfaceManager;
        /// <summary>
        /// Shared instance returned by the controller's static getInstance; every playback call
        /// goes through it.
        /// </summary>
        private readonly AndroidJavaObject videoController;
        /// <summary>
        /// Set on "normal_render_start" and cleared by Release; Update only refreshes the surface
        /// while this is true.
        /// </summary>
        private bool isPrepared = false;
        /// <summary>
        /// Set by SeekTo and cleared on "normal_seek_complete" or Release, so Update keeps running
        /// during a seek even while paused.
        /// </summary>
        private bool isSeek = false;
        private bool isPlaying = false;
        /// <summary>
        /// True from "normal_render_start" until Update first sees the position more than 0.1 s
        /// away from initialProgress.
        /// </summary>
        private bool startedVideo = false;

        private Texture2D nativeTexture;
        /// <summary>
        /// Last native texture pointer handed to surfaceManager; Update compares against it to spot
        /// a replaced texture.
        /// </summary>
        private IntPtr nativeTextureId = IntPtr.Zero;

        private readonly string gameObjectName;
        private int counter;
        private string url;
        private string mimeType;
        private string subtitle;
        private bool is3dAudioEnabled = false;
        /// <summary>
        /// Sign-inverted controller orientation, read just before startMovie and passed along with
        /// OnTargetTextureChanged.
        /// </summary>
        private int orientation;

        /// <summary>
        /// Position captured at render start, used as the reference point for detecting that frames
        /// have begun to advance.
        /// </summary>
        private double initialProgress = 0;

        public AndroidVideoPlayer(string gameObjectName)
        {
            surfaceManager = new SurfaceManager(SurfaceManager.OVRSurfacePlugin.One);
            this.gameObjectName = gameObjectName;
            var jcVideoController = new AndroidJavaClass("com.quavilor.androidvrvideo.VideoController");
            videoController = jcVideoController.CallStatic<AndroidJavaObject>("getInstance");
        }

        public override void SetLooping(bool loop)
        {
            videoController.Call("setLooping", loop);
        }

        public override bool IsPlaying()
        {
            return isPlaying;
        }

        /// <summary>
        /// Last time returned by GetCurrentTime; with a nonzero _seekSpeed it acts as a floor or
        /// ceiling on later readings.
        /// </summary>
        private float lastPosition;
        private int _seekSpeed = 0;

        public override double GetCurrentTime()
        {
            // The controller reports milliseconds, so 12500 becomes 12.5 seconds.
            float time = videoController.Call<int>("getPosition") / 1000f;
            // With positive seek speed a reading earlier than the last one is rejected, and with
            // negative speed a later one is; lastPosition then stays unchanged. Example: last 10.0
            // s, speed 2, controller reports 9.8 s, result 10.0 s. At speed 0 every reading is
            // accepted.
            if (_seekSpeed > 0)
            {
                if (lastPosition > time)
                {
                    Debug.LogError("##!! lastPosition: " + lastPosition + ", current: " + time);
                    return lastPosition;
                }

            } else if (_seekSpeed < 0)
            {
                if (lastPosition < time)
                {
                    Debug.LogError("##!! lastPosition: " + lastPosition + ", current: " + time);
                    return lastPosition;
                }
            }

            lastPosition = time;
            return time;
        }

        public override double GetBufferTime()
        {
            return videoController.Call<int>("getBufferedPosition") / 1000f;
        }

        public override double GetTotalTime()
        {
            return videoController.Call<int>("getDuration") / 1000f;
        }

        public override bool IsSeek()
        {
            return isSeek;
        }

        /// <summary>
        /// Only requests dimensions; the surface and playback are set up later, when the matching
        /// dimensions message arrives. A null url returns before any field changes.
        /// </summary>
        public override void Prepare(string url, int width, int height, string subtitle, string mimeType, double duration, double startPosition)
        {
            if (url == null)
                return;

            this.url = url;
            this.subtitle = subtitle;
            this.mimeType = mimeType;
            GetVideoDimensions(url, mimeType);
        }

        private void OnVideoDimensionsLoaded()
        {
            // The order matters: the surface exists before its size is set, and the texture
            // pointer is handed back only after the texture has been created.
            surfaceManager.InitSurface();
            Vector2 size = CalculateLimitedSize(GetVideoWidth(), GetVideoHeight());
            surfaceManager.SetNativeParams((int) size.x, (int) size.y);
            surfaceManager.InitCustomUnityTexture();
            nativeTexture = surfaceManager.GetUnityTexture();
            nativeTextureId = nativeTexture.GetNativeTexturePtr();
            surfaceManager.SetNativeTexturePtr(nativeTextureId);
            // The call is built by hand so that the raw Surface reference from surfaceManager can
            // be passed; the JNI signature lists the four arguments in this order and a void
            // return.
            var parameters = new jvalue[4];
            parameters[0] = new jvalue
            {
                l = AndroidJNI.NewStringUTF(url)
            };
            parameters[1] = new jvalue
            {
                l = surfaceManager.GetSurface()
            };
            parameters[2] = new jvalue
            {
                l = AndroidJNI.NewStringUTF(mimeType)
            };
            parameters[3] = new jvalue
            {
                l = AndroidJNI.NewStringUTF(this.subtitle)
            };
            IntPtr method = AndroidJNI.GetMethodID(videoController.GetRawClass(), "startMovie",
                "(Ljava/lang/String;Landroid/view/Surface;Ljava/lang/String;Ljava/lang/String;)V");
            orientation = GetVideoOrientation();
            AndroidJNI.CallVoidMethod(videoController.GetRawObject(), method, parameters);
        }

        /// <summary>
        /// Scales both sides by one factor so that the longer side equals MaxTextureDimension,
        /// keeping the aspect ratio and scaling up as well as down. If MaxTextureDimension were
        /// 1024, then 1920x1080 would become 1024x576.
        /// </summary>
        private Vector2 CalculateLimitedSize(int width, int height)
        {
            var maxDimensions = Mathf.Max(width, height);
            var scale = (1f * MaxTextureDimension) / maxDimensions;

            return new Vector2( width * scale, height * scale);
        }

        public override void SetVolume(float volume)
        {
            // The same volume is applied to the left and right channels.
            videoController.Call("setVolume", volume, volume);
        }

        public override void Pause()
        {
            // Returns early when already paused, so OnPause fires once for each actual transition;
            // Resume mirrors this.
            if (!isPlaying) return;

            videoController.Call("pauseMovie");
            isPlaying = false;

            OnPause?.Invoke();
        }

        public override void Resume()
        {
            if (isPlaying) return;
            
            videoController.Call("resumeMovie");
            isPlaying = true;

            OnResume?.Invoke();
        }

        /// <summary>
        /// Clearing isPlaying, isPrepared and isSeek makes Update return at once until a new
        /// playback starts.
        /// </summary>
        public override void Release()
        {
            videoController.Call("stopMovie");
            isPlaying = false;
            isPrepared = false;
            isSeek = false;
         
            // Drops every OnPause subscriber, so a later "normal_pause" message notifies no one
            // until listeners subscribe again.
            OnPause = null;
            surfaceManager.ShutdownSurface();
            nativeTextureId = IntPtr.Zero;

            OnRelease?.Invoke();
        }

        public override void SeekTo(double time, int type = 0)
        {
            isSeek = true;
            // Seconds are truncated to whole milliseconds: 12.3456 s gives 12345.
            int msec = (int) (time * 1000.0);
            videoController.Call("setPosition", msec, type);
        }

        public override void SetSeekSpeed(int speed)
        {
            // Kept locally as well, because GetCurrentTime uses its sign to decide which direction
            // of change to accept.
            _seekSpeed = speed;
            videoController.Call("setSeekSpeed", speed);
        }
        

        public override void Update()
        {
            if (!isPlaying && !isSeek) return;

            // The texture is announced only after the position has moved, and the volume is set to
            // full at the same moment. Example: initialProgress 0.0 and current 0.15 s gives a
            // difference above 0.1, so this runs once and startedVideo goes false.
            if (startedVideo && Mathf.Abs((float) (GetCurrentTime() - initialProgress)) > 0.1f)
            {
                startedVideo = false;
                OnTargetTextureChanged?.Invoke(nativeTexture, orientation);
                SetVolume(1f);
            }

            // The native pointer can change under the surface manager; the new one is registered
            // so the external texture follows it.
            IntPtr texturePtr = surfaceManager.GetNativeTexturePtr();
            if (texturePtr != nativeTextureId)
            {
                nativeTextureId = texturePtr;
                surfaceManager.UpdateExternalTexture(texturePtr);
            }

            if (isPrepared)
            {
                surfaceManager.UpdateCurrentSurface();
                OnTextureUpdate?.Invoke(surfaceManager.GetUnityTexture());
            }

            // Sensor updates for 3D audio are throttled to one call every 13 frames, because the
            // counter goes back to 0 and then counts 1 through 12 again. A counter that ran past 12
            // while 3D audio was off or no listener was set fires on the next frame.
            if (is3dAudioEnabled && OnUpdateSensor != null && counter >= 12)
            {
                counter = 0;
                OnUpdateSensor();
            }
            counter++;
        }

        public override void UpdateSensor(int x, int y, int z)
        {
            videoController.Call("updateSensor", x, y, z);
        }

        public override void OnMediaPlayerError_VideoService(string msg)
        {
            // The five listed messages are fatal: playback is released and OnFatalError fires.
            // After the switch, every message, listed or not, reaches OnError with the same
            // fail-to-play-body key.
            switch (msg)
            {
                case "error_msg_unsupported_video_codec":
                case "error_msg_fail_to_play_body":
                case "error_msg_fail_to_play_header":
                case "error_msg_incorrect_file":
                case "error_msg_unsupported_file_type":
                    Release();
                    OnFatalError?.Invoke();
                    break;
            }

            OnError("error_msg_fail_to_play_body");
        }

        public override void OnPlayerStateChanged_VideoService(string message)
        {
            // Messages have the form "state|value"; without a '|' the value is empty. Example:
            // "normal_got_video_dimensions|/v/a.mp4" gives state "normal_got_video_dimensions" and
            // value "/v/a.mp4".
            var result = message.Split('|');
            var state = result[0];
            var value = string.Empty;

            if (result.Length > 1)
            {
                value = result[1];
            }

            switch (state)
            {
                // No action here; the player counts as prepared only at "normal_render_start".
                case "normal_prepared":
                    break;
                case "normal_pause":
                    isPlaying = false;
                    OnPause?.Invoke();
                    break;
                case "normal_start":
                    isPlaying = true;
                    break;
                case "normal_release":
                    isPlaying = false;
                    break;
                case "normal_stop":
                    isPlaying = false;
                    break;
                case "normal_render_start":
                    // Captures the starting position so Update can tell when frames actually
                    // advance.
                    initialProgress = GetCurrentTime();
                    isPrepared = true;
                    startedVideo = true;
                    OnPrepared?.Invoke();
                    break;
                case "normal_completion":
                    isPlaying = false;
                    OnCompleted?.Invoke();
                    break;
                case "normal_seek_complete":
                    isSeek = false;
                    OnSeekCompleted?.Invoke();
                    break;
                case "normal_got_video_dimensions":
                    // A dimensions reply is acted on only when its value equals the url stored by
                    // the latest Prepare, so a reply for an earlier url starts nothing.
                    if (value.Equals(url))
                    {
                        OnVideoDimensionsLoaded();
                    }
                    break;
                case "on_audio_change":
                    OnAudioChange?.Invoke();
                    break;
            }
        }

        public override void On3dAudioEnableChanged_VideoService(string state)
        {
            // Only the exact string "true" enables 3D audio; any other value, including null,
            // disables it.
            if (string.Equals(state, "true"))
            {
                is3dAudioEnabled = true;
            }
            else
            {
                is3dAudioEnabled = false;
            }
        }

        private int GetVideoHeight()
        {
            return videoController.Call<int>("getVideoHeight");
        }

        private int GetVideoWidth()
        {
            return videoController.Call<int>("getVideoWidth");
        }

        private int GetVideoOrientation()
        {
            int orientation = videoController.Call<int>("getVideoOrientation");
            // The controller's orientation value is negated before use, so 90 becomes -90.
            orientation *= -1;
            return orientation;
        }

        private void GetVideoDimensions(string pathName, string mimeType)
        {
            // The game object name is sent to the controller before the dimension request is made.
            videoController.Call("setGameObjectName", gameObjectName);
            videoController.Call("getVideoDimensions", pathName, mimeType);
        }

    }
}
