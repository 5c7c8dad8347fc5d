// Stand-in for the Unity engine's VideoPlayer (UnityEngine.Video, VideoModule): a Behaviour that
// "plays" a video by keeping its clock.
//
// Nothing is decoded. Prepare() opens the url on the next frame: for an MP4/MOV file on disk the length,
// frame count, frame rate and picture size come from the file's own header (moov/mvhd, and the video
// track's tkhd/mdhd/stsz); for anything else (other containers, http urls) they come from the
// host-settable defaults VideoPlayer.defaultLength / defaultFrameRate / defaultWidth / defaultHeight.
// A missing file raises errorReceived. While playing, time advances by Time.deltaTime × playbackSpeed each
// frame; at the end loopPointReached is raised and playback wraps (isLooping) or stops. Setting time seeks
// and raises seekCompleted on the next frame.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }

    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }

    public enum VideoSource { VideoClip = 0, Url = 1 }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);
        public delegate void FrameReadyEventHandler(VideoPlayer source, long frameIdx);
        public delegate void TimeEventHandler(VideoPlayer source, double seconds);

        // ---- host-settable defaults for videos whose header cannot be read ----
        /// <summary>Length in seconds used when the url is not a readable MP4/MOV file.</summary>
        public static double defaultLength = 60.0;
        public static float defaultFrameRate = 30f;
        public static int defaultWidth = 1920;
        public static int defaultHeight = 1080;

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;
        public event EventHandler seekCompleted;
        public event ErrorEventHandler errorReceived;
        public event FrameReadyEventHandler frameReady;

        private string _url;
        private bool _preparing, _prepared, _playing, _playWhenPrepared, _seekPending;
        private double _time, _length;
        private ulong _frameCount;
        private float _frameRate;
        private int _width, _height;
        private int _prepareFrame, _seekFrame; // events come on a later frame than the call
        private RenderTexture _internal;
        private AudioSource[] _audioTargets = new AudioSource[1];

        public VideoSource source { get; set; } = VideoSource.Url;

        public string url
        {
            get { return _url; }
            set
            {
                if (value == _url) return;
                _url = value;
                source = VideoSource.Url;
                ResetMedia();
            }
        }

        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public bool isLooping { get; set; }
        public bool skipOnDrop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        /// <summary>
        /// The audio output mode and target AudioSources are only stored, and this stub plays no
        /// sound, unlike Unity, which routes the decoded audio to them.
        /// </summary>
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.AudioSource;
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;
        public RenderTexture targetTexture { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public Camera targetCamera { get; set; }
        public bool sendFrameReadyEvents { get; set; }

        public bool isPrepared { get { return _prepared; } }
        public bool isPlaying { get { return _playing; } }
        public bool isPaused { get { return _prepared && !_playing; } }
        public bool canSetTime { get { return true; } }
        public bool canSetPlaybackSpeed { get { return true; } }

        /// <summary>The texture the video is decoded into (null until prepared).</summary>
        public Texture texture { get { return _prepared ? _internal : null; } }

        public double length { get { return _prepared ? _length : 0.0; } }
        public ulong frameCount { get { return _prepared ? _frameCount : 0UL; } }
        public float frameRate { get { return _prepared ? _frameRate : 0f; } }
        public uint width { get { return _prepared ? (uint)_width : 0u; } }
        public uint height { get { return _prepared ? (uint)_height : 0u; } }

        /// <summary>Play position in seconds; setting it seeks (seekCompleted follows on the next frame).</summary>
        public double time
        {
            get { return _time; }
            set
            {
                _time = Math.Max(0.0, _prepared ? Math.Min(value, _length) : value);
                _seekPending = true;
                _seekFrame = Time.frameCount;
            }
        }

        /// <summary>The current frame index.</summary>
        public long frame
        {
            get { return _prepared ? (long)Math.Floor(_time * _frameRate) : -1; }
            set { time = _frameRate > 0 ? value / (double)_frameRate : 0.0; }
        }

        /// <summary>
        /// This always reports one audio track, whatever the media holds, unlike Unity, which
        /// reports the number of audio tracks found in the clip or url.
        /// </summary>
        public ushort audioTrackCount { get { return 1; } }
        public ushort controlledAudioTrackCount { get; set; } = 1;

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            if (trackIndex >= _audioTargets.Length) Array.Resize(ref _audioTargets, trackIndex + 1);
            _audioTargets[trackIndex] = source;
        }

        public AudioSource GetTargetAudioSource(ushort trackIndex)
        {
            return trackIndex < _audioTargets.Length ? _audioTargets[trackIndex] : null;
        }

        /// <summary>Opens the url; prepareCompleted is raised on a later frame.</summary>
        public void Prepare()
        {
            if (_prepared || _preparing) return;
            _preparing = true;
            _prepareFrame = Time.frameCount;
        }

        /// <summary>Starts playback, preparing first if needed.</summary>
        public void Play()
        {
            if (!_prepared)
            {
                _playWhenPrepared = true;
                Prepare();
                return;
            }
            if (_playing) return;
            _playing = true;
            started?.Invoke(this);
        }

        public void Pause()
        {
            if (!_prepared)
            {
                // Unity prepares and holds on the first frame.
                _playWhenPrepared = false;
                Prepare();
                return;
            }
            _playing = false;
        }

        /// <summary>Stops playback, rewinds and releases the prepared media.</summary>
        public void Stop()
        {
            _playing = false;
            _playWhenPrepared = false;
            _preparing = false;
            _prepared = false;
            _time = 0.0;
            _seekPending = false;
        }

        public void StepForward()
        {
            if (!_prepared) return;
            _playing = false;
            time = _time + (_frameRate > 0 ? 1.0 / _frameRate : 0.0);
        }

        private void ResetMedia()
        {
            Stop();
            _internal = null;
        }

        private void Start()
        {
            if (playOnAwake && !string.IsNullOrEmpty(_url)) Play();
        }

        // Called every frame by the engine loop.
        private void Update()
        {
            if (_preparing && !_prepared)
            {
                if (Time.frameCount > _prepareFrame) FinishPrepare();
                return;
            }
            if (!_prepared) return;
            if (_seekPending && Time.frameCount > _seekFrame)
            {
                _seekPending = false;
                seekCompleted?.Invoke(this);
            }
            if (!_playing) return;
            var before = frame;
            _time += Time.deltaTime * playbackSpeed;
            if (_time < 0) _time = 0;
            if (_length > 0 && _time >= _length)
            {
                loopPointReached?.Invoke(this);
                if (!_prepared) return; // a handler stopped it
                if (isLooping) _time %= _length;
                else
                {
                    _time = _length;
                    _playing = false;
                }
            }
            if (sendFrameReadyEvents && frame != before) frameReady?.Invoke(this, frame);
        }

        private void FinishPrepare()
        {
            _preparing = false;
            string err;
            if (!Probe(_url, out err))
            {
                _playWhenPrepared = false;
                if (errorReceived != null) errorReceived(this, err);
                else Debug.LogError("VideoPlayer cannot play url : " + _url + "\n" + err);
                return;
            }
            if (ReferenceEquals(_internal, null) || _internal == null || _internal.width != _width || _internal.height != _height)
                _internal = new RenderTexture(_width, _height, 0, RenderTextureFormat.ARGB32) { name = "VideoTexture" };
            _prepared = true;
            if (_time > _length) _time = _length;
            if (renderMode == VideoRenderMode.MaterialOverride && !ReferenceEquals(targetMaterialRenderer, null) && targetMaterialRenderer != null)
                targetMaterialRenderer.material.SetTexture(string.IsNullOrEmpty(targetMaterialProperty) ? "_MainTex" : targetMaterialProperty, _internal);
            prepareCompleted?.Invoke(this);
            if (_playWhenPrepared && _prepared)
            {
                _playWhenPrepared = false;
                Play();
            }
        }

        // Reads the media's properties; false (with Unity-like error text) if it can't be opened.
        private bool Probe(string target, out string error)
        {
            error = null;
            _length = defaultLength;
            _frameRate = defaultFrameRate;
            _width = defaultWidth;
            _height = defaultHeight;
            if (string.IsNullOrEmpty(target))
            {
                error = "No url set";
                return false;
            }
            string path;
            if (!Networking.UnityWebRequest.TryLocalPath(target, out path))
            {
                if (target.IndexOf("://", StringComparison.Ordinal) < 0)
                {
                    error = "Cannot read file " + target;
                    return false;
                }
                _frameCount = (ulong)Math.Round(_length * _frameRate);
                return true; // remote stream: properties from the defaults
            }
            if (!File.Exists(path))
            {
                error = "Cannot read file " + path;
                return false;
            }
            Mp4Info info;
            if (Mp4Info.TryRead(path, out info))
            {
                if (info.Duration > 0) _length = info.Duration;
                if (info.Width > 0 && info.Height > 0) { _width = info.Width; _height = info.Height; }
                if (info.VideoSamples > 0 && info.VideoDuration > 0)
                {
                    _frameCount = (ulong)info.VideoSamples;
                    _frameRate = (float)(info.VideoSamples / info.VideoDuration);
                    return true;
                }
            }
            _frameCount = (ulong)Math.Round(_length * _frameRate);
            return true;
        }
    }

    /// <summary>Reads the ISO base media (MP4/MOV) boxes that describe length, frame count and picture size.</summary>
    internal sealed class Mp4Info
    {
        public double Duration;        // mvhd duration / timescale, seconds
        public int Width, Height;      // first video track
        public long VideoSamples;      // stsz sample count of that track
        public double VideoDuration;   // mdhd duration / timescale of that track, seconds

        public static bool TryRead(string path, out Mp4Info info)
        {
            info = null;
            try
            {
                using (var f = File.OpenRead(path))
                {
                    var r = new Mp4Info();
                    long moovStart, moovEnd;
                    if (!FindBox(f, 0, f.Length, "moov", out moovStart, out moovEnd)) return false;
                    r.ReadMoov(f, moovStart, moovEnd);
                    if (r.Duration <= 0 && r.VideoDuration <= 0) return false;
                    if (r.Duration <= 0) r.Duration = r.VideoDuration;
                    info = r;
                    return true;
                }
            }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }

        private static byte[] ReadBytes(Stream s, long pos, int n)
        {
            var b = new byte[n];
            s.Position = pos;
            int got = 0;
            while (got < n)
            {
                int k = s.Read(b, got, n - got);
                if (k <= 0) throw new EndOfStreamException();
                got += k;
            }
            return b;
        }

        private static uint U32(byte[] b, int o) { return (uint)((b[o] << 24) | (b[o + 1] << 16) | (b[o + 2] << 8) | b[o + 3]); }
        private static ulong U64(byte[] b, int o) { return ((ulong)U32(b, o) << 32) | U32(b, o + 4); }

        // Walks sibling boxes in [start, end); returns the body range of the first box of that type.
        private static bool FindBox(Stream s, long start, long end, string type, out long bodyStart, out long bodyEnd)
        {
            bodyStart = bodyEnd = 0;
            long pos = start;
            while (pos + 8 <= end)
            {
                var h = ReadBytes(s, pos, 8);
                long size = U32(h, 0);
                string t = Encoding.ASCII.GetString(h, 4, 4);
                int header = 8;
                if (size == 1) { size = (long)U64(ReadBytes(s, pos + 8, 8), 0); header = 16; }
                else if (size == 0) size = end - pos;
                if (size < header || pos + size > end) return false;
                if (t == type)
                {
                    bodyStart = pos + header;
                    bodyEnd = pos + size;
                    return true;
                }
                pos += size;
            }
            return false;
        }

        private void ReadMoov(Stream s, long start, long end)
        {
            long bs, be;
            if (FindBox(s, start, end, "mvhd", out bs, out be))
            {
                var b = ReadBytes(s, bs, (int)Math.Min(be - bs, 32));
                if (b[0] == 1) { Duration = Ratio(U64(b, 24), U32(b, 20)); }
                else { Duration = Ratio(U32(b, 16), U32(b, 12)); }
            }
            long pos = start;
            while (FindBox(s, pos, end, "trak", out bs, out be))
            {
                if (ReadTrak(s, bs, be)) break;
                pos = be;
            }
        }

        private static double Ratio(ulong duration, uint timescale)
        {
            if (timescale == 0 || duration == ulong.MaxValue || duration == uint.MaxValue) return 0;
            return duration / (double)timescale;
        }

        // True if this was a video track (and its values were taken).
        private bool ReadTrak(Stream s, long start, long end)
        {
            long mdia, mdiaEnd, bs, be;
            if (!FindBox(s, start, end, "mdia", out mdia, out mdiaEnd)) return false;
            if (!FindBox(s, mdia, mdiaEnd, "hdlr", out bs, out be)) return false;
            var h = ReadBytes(s, bs, 12);
            if (Encoding.ASCII.GetString(h, 8, 4) != "vide") return false;
            if (FindBox(s, start, end, "tkhd", out bs, out be))
            {
                var t = ReadBytes(s, bs, (int)(be - bs));
                int o = t[0] == 1 ? 88 : 76; // width, height as 16.16 fixed point
                if (t.Length >= o + 8)
                {
                    Width = (int)(U32(t, o) >> 16);
                    Height = (int)(U32(t, o + 4) >> 16);
                }
            }
            if (FindBox(s, mdia, mdiaEnd, "mdhd", out bs, out be))
            {
                var m = ReadBytes(s, bs, (int)Math.Min(be - bs, 32));
                VideoDuration = m[0] == 1 ? Ratio(U64(m, 24), U32(m, 20)) : Ratio(U32(m, 16), U32(m, 12));
            }
            long minf, minfEnd, stbl, stblEnd;
            if (FindBox(s, mdia, mdiaEnd, "minf", out minf, out minfEnd) && FindBox(s, minf, minfEnd, "stbl", out stbl, out stblEnd))
            {
                if (FindBox(s, stbl, stblEnd, "stsz", out bs, out be))
                    VideoSamples = U32(ReadBytes(s, bs, 12), 8);
                else if (FindBox(s, stbl, stblEnd, "stz2", out bs, out be))
                    VideoSamples = U32(ReadBytes(s, bs, 12), 8);
                if ((Width == 0 || Height == 0) && FindBox(s, stbl, stblEnd, "stsd", out bs, out be))
                {
                    // first sample entry: 8 (full box + count) + 8 (entry header) + 24 → width, height (16 bits each)
                    var d = ReadBytes(s, bs, (int)Math.Min(be - bs, 8 + 8 + 28));
                    if (d.Length >= 8 + 8 + 28)
                    {
                        Width = (d[40] << 8) | d[41];
                        Height = (d[42] << 8) | d[43];
                    }
                }
            }
            return true;
        }
    }
}
