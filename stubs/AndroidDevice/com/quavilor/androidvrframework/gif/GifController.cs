// Stands in for androidvrframework.gif.GifController (getInstance()), the GIF decoder the GIF player
// draws through: startGif(path) opens the file and returns the id of the texture it draws into (0
// when the file is not a readable GIF); getWidth()/getHeight() its logical screen size;
// getDuration() one loop in ms (sum of the frames' delays, a delay under 20 ms counting as 100 ms);
// startAnimation()/stopAnimation() run/halt the frames on the engine's clock (looping); stopGif()
// closes it. All read from the GIF's own blocks. For tests: getFrameCount(), getCurrentFrame(),
// IsAnimating, Path.
using AndroidDevice.Internal;

namespace com.quavilor.androidvrframework.gif
{
    public class GifController
    {
        private static readonly GifController Instance = new GifController();

        public static GifController getInstance() { return Instance; }

        private MediaInfo _info;
        private int _textureId;
        private double _startClockMs;
        private double _elapsedAtStopMs;
        public bool IsAnimating { get; private set; }
        public string Path { get; private set; }

        public int startGif(string path)
        {
            stopGif();
            Path = path;
            _info = path != null && System.IO.File.Exists(path) ? MediaInfo.ReadFile(path) : null;
            if (_info == null || !_info.Valid || _info.Format != "gif") { _info = null; return 0; }
            _textureId = com.quavilor.vrgallery.texture.load.TextureLoader.NewTextureId(
                new com.quavilor.vrgallery.texture.load.LoadedTexture { Source = path, Width = _info.Width, Height = _info.Height });
            _elapsedAtStopMs = 0;
            return _textureId;
        }

        public int getWidth() { return _info != null ? _info.Width : 0; }
        public int getHeight() { return _info != null ? _info.Height : 0; }
        public int getDuration() { return _info != null ? (int)_info.DurationMs : 0; }
        public int getFrameCount() { return _info != null ? _info.FrameCount : 0; }

        public void startAnimation()
        {
            if (_info == null || IsAnimating) return;
            _startClockMs = DeviceLoop.NowMs - _elapsedAtStopMs;
            IsAnimating = true;
        }

        public void stopAnimation()
        {
            if (!IsAnimating) return;
            _elapsedAtStopMs = DeviceLoop.NowMs - _startClockMs;
            IsAnimating = false;
        }

        public void stopGif()
        {
            IsAnimating = false;
            _info = null;
            _textureId = 0;
            _elapsedAtStopMs = 0;
        }

        /// <summary>The frame showing now (the animation loops).</summary>
        public int getCurrentFrame()
        {
            if (_info == null || _info.FrameCount == 0 || _info.DurationMs <= 0) return 0;
            double t = (IsAnimating ? DeviceLoop.NowMs - _startClockMs : _elapsedAtStopMs) % _info.DurationMs;
            for (int i = 0; i < _info.FrameDelaysMs.Count; i++)
            {
                t -= _info.FrameDelaysMs[i];
                if (t < 0) return i;
            }
            return _info.FrameCount - 1;
        }
    }
}
