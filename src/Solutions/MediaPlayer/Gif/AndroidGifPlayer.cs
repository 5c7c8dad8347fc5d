/*
 * Plays a GIF through a Java-side controller singleton and shows its frames as a Unity external
 * texture that wraps the texture id the controller returns. Prepare loads and starts the
 * animation, Pause and Resume stop and restart it, and Release unloads it and shuts down the
 * surface. The playing and prepared flags mirror those calls. Time, seeking and looping are not
 * supported, so those queries return zero or false.
 */
using System;
using UnityEngine;

namespace Solutions.MediaPlayer.Gif
{
    public class AndroidGifPlayer : MediaPlayerBehaviour
    {
        private AndroidJavaObject gifController;
        private SurfaceManager surfaceManager;
        private bool playing;
        private bool prepared;
        private int frameCount;
        private bool firstFrameShown;
        private Texture2D curTexture;
        private string _path;
        private int _width;
        private int _height;

        public AndroidGifPlayer(string name)
        {
            var cls = new AndroidJavaClass("com.quavilor.androidvrframework.gif.GifController");
            gifController = cls.CallStatic<AndroidJavaObject>("getInstance");
            // Uses native surface plugin One; this class touches it only in Release, to shut it
            // down.
            surfaceManager = new SurfaceManager(SurfaceManager.OVRSurfacePlugin.One);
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

        public override bool IsPlaying()
        {
            return playing;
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
            // Guarded so stopAnimation is sent only while playing; Resume has no such guard and
            // always sends startAnimation.
            if (playing)
            {
                gifController.Call("stopAnimation");
                playing = false;
            }
        }

        public override void Prepare(string path, int width, int height, string subtitle, string mimeType,
            double duration, double startPosition)
        {
            prepared = true;
            playing = true;
            firstFrameShown = false;
            _path = path;
            _width = width;
            _height = height;

            // startGif returns the controller's texture id as an int, which is widened here to a
            // native pointer for CreateExternalTexture.
            IntPtr textureId = new IntPtr(gifController.Call<int>("startGif", path));
            if (curTexture != null) UnityEngine.Object.Destroy(curTexture);
            // Queried after startGif so the texture matches the loaded GIF; these values replace
            // the width and height passed to Prepare.
            _width = gifController.Call<int>("getWidth");
            _height = gifController.Call<int>("getHeight");

            curTexture = Texture2D.CreateExternalTexture(_width, _height, TextureFormat.RGBA32, true, false, textureId);
            // Listeners receive the new wrapper with 0 as the integer argument.
            OnTargetTextureChanged?.Invoke(curTexture, 0);
            gifController.Call("startAnimation");
        }
        
        public override void Release()
        {
            // Does nothing unless Prepare has run since the last Release, so repeated calls send
            // stopGif only once.
            if (prepared)
            {
                gifController.Call("stopGif");
                prepared = false;
                playing = false;
                firstFrameShown = false;
                // The external wrapper goes with the Java texture it aliases.
                if (curTexture != null) UnityEngine.Object.Destroy(curTexture);
                surfaceManager.ShutdownSurface();
            }
        }

        private int GetDuration()
        {
            return gifController.Call<int>("getDuration");
        }

        public override void Resume()
        {
            gifController.Call("startAnimation");
            playing = true;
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
