// Stands in for androidvrvideo.VideoController (getInstance()), the video plug-in shared by the
// video player, the seek-bar preview (reticle), the story player and the subtitle controller. There
// is no decoder: a movie is its file's header (MP4/MOV boxes: mvhd duration/timescale, the video
// track's tkhd size and rotation) and a position that advances with the engine's clock
// (Time.time) while it plays, at the seek speed's rate, ending in completion (or wrapping after
// setLooping(true)). States and errors go to the object named by setGameObjectName:
//   OnPlayerStateChanged_VideoService   "normal_got_video_dimensions|<url>", "normal_prepared",
//                                       "normal_start", "normal_render_start", "normal_seek_complete",
//                                       "normal_completion", "bgm_pause"
//   OnMediaPlayerError_VideoService     "error_msg_incorrect_file" (missing/unreadable),
//                                       "error_msg_unsupported_file_type" (not MP4/MOV/3GP),
//                                       "error_msg_fail_to_play_header" (broken header),
//                                       "error_msg_unsupported_video_codec" (no video track)
// The reticle object (setReticleGameObjectName) gets "reticle_render_start". The subtitle object
// (setSubtitleObjectName) gets OnSubtitleUpdated_VideoService "<language>|<text>" whenever the text
// of a chosen language changes during playback ("" between cues), from the .srt files chosen with
// setSubtitle(path, languages) (see LangSubtitleProvider for how languages map to files), and
// OnSubtitleError_VideoService "<file>|<reason>" for an unreadable one.
// Read back for tests (instance): State, Url, PositionMs, Volume*, SeekSpeed, SubtitleStyle,
// RenderedSubtitle (drawn into SubtitleTextureId), ActiveSubtitleLanguages, Reticle*, StoryEffect, Bgm*, Sensor. Static:
// SubtitleFolders (refreshSubtitleList). Host input: InterruptBackgroundMusic() (audio focus lost).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AndroidDevice.Internal;
using com.unity3d.player;

namespace com.quavilor.androidvrvideo
{
    public class VideoController
    {
        public const string Idle = "idle", Prepared = "prepared", Playing = "playing", Paused = "paused",
            Completed = "completed", Stopped = "stopped";

        private static readonly VideoController Instance = new VideoController();
        private static readonly List<string> _subtitleFolders = new List<string>();

        public static VideoController getInstance() { return Instance; }

        /// <summary>Folders the subtitle list also looks in (refreshSubtitleList).</summary>
        public static IReadOnlyList<string> SubtitleFolders
        {
            get { lock (_subtitleFolders) return _subtitleFolders.ToArray(); }
        }

        private bool _looping;

        private string _gameObjectName;
        private string _reticleGameObjectName;
        private string _subtitleObjectName;

        // the measured video (getVideoDimensions)
        private string _measuredUrl;
        private MediaInfo _measured;

        // the movie
        public string State { get; private set; } = Idle;
        public string Url { get; private set; }
        public long DurationMs { get; private set; }
        private double _basePosMs;
        private double _baseClockMs;
        private int _seekSpeed;
        private int _generation;

        public float VolumeLeft { get; private set; } = 1f;
        public float VolumeRight { get; private set; } = 1f;
        public int[] Sensor { get; private set; } = new int[3];

        // subtitles
        private sealed class Track
        {
            public string Language;
            public string File;
            public List<SrtCue> Cues;
            public string LastSent = string.Empty;
        }

        private List<Track> _tracks = new List<Track>();
        private int _subtitleTextureId;
        public int SubtitleStyle { get; private set; }
        public string RenderedSubtitle { get; private set; } = string.Empty;
        public int SubtitleTextureId { get { return _subtitleTextureId; } }
        public IReadOnlyList<string> ActiveSubtitleLanguages { get { return _tracks.Select(t => t.Language).ToList(); } }

        // reticle (seek-bar preview), story effects, background music
        public string ReticleUrl { get; private set; }
        public bool ReticlePlaying { get; private set; }
        public int ReticlePositionMs { get; private set; }
        public string StoryEffect { get; private set; }
        public string BgmTrack { get; private set; }
        public bool BgmPlaying { get; private set; }

        // ------------------------------------------------------------ names

        /// <summary>Replay at the end.</summary>
        public void setLooping(bool looping) { _looping = looping; }

        public void setGameObjectName(string name) { _gameObjectName = name; }
        public void setReticleGameObjectName(string name) { _reticleGameObjectName = name; }
        public void setSubtitleObjectName(string name) { _subtitleObjectName = name; }

        private void State_(string message) { Send(_gameObjectName, "OnPlayerStateChanged_VideoService", message); }
        private void Error(string message) { Send(_gameObjectName, "OnMediaPlayerError_VideoService", message); }

        private static void Send(string go, string method, string message)
        {
            if (!string.IsNullOrEmpty(go)) UnityPlayer.UnitySendMessage(go, method, message);
        }

        // ------------------------------------------------------------ opening

        public void getVideoDimensions(string url, string mimeType)
        {
            if (url != null && (url.StartsWith("http://") || url.StartsWith("https://")))
            {
                Task.Run(async () =>
                {
                    var info = await com.quavilor.vrgallery.texture.load.CloudLoader.Fetch(url);
                    DeviceLoop.Post(() => Measured(url, info, true));
                });
                return;
            }
            var path = url != null && url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            MediaInfo info2 = null;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
                info2 = MediaInfo.IsVideoPath(path) || !MediaInfo.IsImagePath(path) ? MediaInfo.ReadFile(path) : new MediaInfo { Format = "image" };
            Measured(url, info2, File.Exists(path ?? string.Empty));
        }

        private void Measured(string url, MediaInfo info, bool exists)
        {
            if (!exists || info == null) { Error("error_msg_incorrect_file"); return; }
            if (info.Format != "mp4") { Error("error_msg_unsupported_file_type"); return; }
            if (!info.Valid) { Error("error_msg_fail_to_play_header"); return; }
            if (info.Width <= 0 || info.Height <= 0) { Error("error_msg_unsupported_video_codec"); return; }
            _measuredUrl = url;
            _measured = info;
            State_("normal_got_video_dimensions|" + url);
        }

        public int getVideoWidth() { return _measured != null ? _measured.Width : 0; }
        public int getVideoHeight() { return _measured != null ? _measured.Height : 0; }
        public int getVideoOrientation() { return _measured != null ? _measured.Orientation : 0; }

        /// <summary>Raw JNI: (Ljava/lang/String;Landroid/view/Surface;Ljava/lang/String;Ljava/lang/String;)V</summary>
        public void startMovie(string url, IntPtr surface, string mimeType, string subtitle)
        {
            if (url != _measuredUrl || _measured == null)
            {
                getVideoDimensions(url, mimeType);
                if (url != _measuredUrl || _measured == null) return;
            }
            Url = url;
            DurationMs = _measured.DurationMs;
            _basePosMs = 0;
            _baseClockMs = DeviceLoop.NowMs;
            _seekSpeed = 0;
            State = Playing;
            int gen = ++_generation;
            setSubtitle(subtitle, null);   // a new movie has the subtitles it is started with, or none
            State_("normal_prepared");
            State_("normal_start");
            State_("normal_render_start");
            DeviceLoop.EveryFrame(() => Tick(gen));
        }

        // ------------------------------------------------------------ the clock

        private double Rate
        {
            get { return _seekSpeed == 0 ? 1.0 : (_seekSpeed > 0 ? Math.Pow(2, _seekSpeed) : -Math.Pow(2, -_seekSpeed)); }
        }

        /// <summary>The position now, in ms.</summary>
        public double PositionMs
        {
            get
            {
                double pos = _basePosMs;
                if (State == Playing) pos += (DeviceLoop.NowMs - _baseClockMs) * Rate;
                if (pos < 0) pos = 0;
                if (DurationMs > 0 && pos > DurationMs && !_looping) pos = DurationMs;
                if (DurationMs > 0 && _looping && pos >= DurationMs) pos %= DurationMs;
                return pos;
            }
        }

        private void Rebase()
        {
            _basePosMs = PositionMs;
            _baseClockMs = DeviceLoop.NowMs;
        }

        private bool Tick(int gen)
        {
            if (gen != _generation || State == Stopped || State == Idle) return false;
            if (State == Playing)
            {
                double raw = _basePosMs + (DeviceLoop.NowMs - _baseClockMs) * Rate;
                if (raw < 0) { _basePosMs = 0; _baseClockMs = DeviceLoop.NowMs; }
                if (DurationMs >= 0 && raw >= DurationMs)
                {
                    if (_looping && DurationMs > 0)
                    {
                        _basePosMs = raw % DurationMs;
                        _baseClockMs = DeviceLoop.NowMs;
                    }
                    else
                    {
                        _basePosMs = DurationMs;
                        State = Completed;
                        UpdateSubtitles();
                        State_("normal_completion");
                        return true;
                    }
                }
            }
            UpdateSubtitles();
            return true;
        }

        public int getPosition() { return (int)PositionMs; }
        public int getDuration() { return (int)Math.Min(int.MaxValue, DurationMs); }
        /// <summary>Local files are all there at once.</summary>
        public int getBufferedPosition() { return Url == null ? 0 : getDuration(); }

        // ------------------------------------------------------------ control

        public void pauseMovie()
        {
            if (State != Playing) return;
            Rebase();
            State = Paused;
        }

        public void resumeMovie()
        {
            if (State == Completed) { _basePosMs = 0; }
            if (State != Paused && State != Completed && State != Prepared) return;
            _baseClockMs = DeviceLoop.NowMs;
            State = Playing;
        }

        public void stopMovie()
        {
            if (State == Idle) { StoryEffect = null; return; }
            Rebase();
            State = Stopped;
            StoryEffect = null;
            _generation++;
        }

        public void setPosition(int msec, int type)
        {
            if (State == Idle || State == Stopped) return;
            _basePosMs = Math.Max(0, DurationMs > 0 ? Math.Min(msec, DurationMs) : msec);
            _baseClockMs = DeviceLoop.NowMs;
            if (State == Completed && _basePosMs < DurationMs) State = Paused;
            foreach (var t in _tracks) t.LastSent = "\u0000";   // re-send whatever shows at the new position
            State_("normal_seek_complete");
        }

        public void setSeekSpeed(int speed)
        {
            Rebase();
            _seekSpeed = speed;
        }

        public int SeekSpeed { get { return _seekSpeed; } }

        public void setVolume(float left, float right)
        {
            VolumeLeft = left;
            VolumeRight = right;
        }

        public void updateSensor(int x, int y, int z)
        {
            Sensor = new[] { x, y, z };
        }

        // ------------------------------------------------------------ reticle (seek-bar preview)

        /// <summary>Raw JNI: (Ljava/lang/String;Landroid/view/Surface;I)V</summary>
        public void startReticleMovie(string path, IntPtr surface, int position)
        {
            var info = path != null && File.Exists(path) ? MediaInfo.ReadFile(path) : null;
            if (info == null || !info.Valid || info.Format != "mp4") return;
            ReticleUrl = path;
            ReticlePlaying = true;
            ReticlePositionMs = position;
            Send(_reticleGameObjectName, "OnPlayerStateChanged_VideoService", "reticle_render_start");
        }

        public void stopReticleMovie()
        {
            ReticlePlaying = false;
            ReticleUrl = null;
        }

        public void setReticleCurrentPosition(int msec)
        {
            ReticlePositionMs = Math.Max(0, msec);
        }

        // ------------------------------------------------------------ story effects and music

        /// <summary>Raw JNI: (Ljava/lang/String;Landroid/view/Surface;)V — a looping effect clip of the plug-in's resources.</summary>
        public void startMovieFromResources(string resourceName, IntPtr surface)
        {
            StoryEffect = resourceName;
            State_("normal_render_start");
        }

        /// <summary>Raw JNI: (Ljava/lang/String;)V</summary>
        public void startBGM(string track)
        {
            BgmTrack = track;
            BgmPlaying = true;
        }

        public void stopBGM() { BgmPlaying = false; }

        public void resumeBGM() { if (BgmTrack != null) BgmPlaying = true; }

        /// <summary>Host input: the music loses audio focus, as when a call comes in.</summary>
        public void InterruptBackgroundMusic()
        {
            if (!BgmPlaying) return;
            BgmPlaying = false;
            State_("bgm_pause");
        }

        // ------------------------------------------------------------ subtitles

        public int getSubtitleTexture()
        {
            if (_subtitleTextureId == 0)
                _subtitleTextureId = com.quavilor.vrgallery.texture.load.TextureLoader.NewTextureId(
                    new com.quavilor.vrgallery.texture.load.LoadedTexture { Source = "subtitle" });
            return _subtitleTextureId;
        }

        public void releaseSubtitleTexture() { _subtitleTextureId = 0; }

        public void refreshSubtitleList(string path)
        {
            if (string.IsNullOrEmpty(path)) return;
            var folder = Directory.Exists(path) ? path : Path.GetDirectoryName(path);
            if (string.IsNullOrEmpty(folder)) return;
            lock (_subtitleFolders) if (!_subtitleFolders.Contains(folder)) _subtitleFolders.Add(folder);
        }

        public void setSubtitle(string subtitlePath, string[] languages)
        {
            var tracks = new List<Track>();
            if (!string.IsNullOrEmpty(subtitlePath))
            {
                var files = Srt.TrackFiles(subtitlePath);
                var wanted = languages == null || languages.Length == 0 ? new[] { Srt.LanguageName(subtitlePath) } : languages;
                foreach (var language in wanted)
                {
                    var file = files.FirstOrDefault(f => Srt.LanguageName(f) == language);
                    if (file == null)
                    {
                        Send(_subtitleObjectName, "OnSubtitleError_VideoService", subtitlePath + "|no " + language + " track");
                        continue;
                    }
                    try
                    {
                        tracks.Add(new Track { Language = language, File = file, Cues = Srt.Parse(file) });
                    }
                    catch (Exception e)
                    {
                        Send(_subtitleObjectName, "OnSubtitleError_VideoService", file + "|" + e.Message);
                    }
                }
            }
            _tracks = tracks;
            if (State == Playing || State == Paused) UpdateSubtitles();
        }

        public void setSubtitleStyle(int style) { SubtitleStyle = style; }

        public void setSubtitleToTexture(string text) { RenderedSubtitle = text ?? string.Empty; }

        private void UpdateSubtitles()
        {
            if (_tracks.Count == 0) return;
            long pos = (long)PositionMs;
            foreach (var t in _tracks)
            {
                var text = Srt.TextAt(t.Cues, pos);
                if (text == t.LastSent) continue;
                t.LastSent = text;
                Send(_subtitleObjectName, "OnSubtitleUpdated_VideoService", t.Language + "|" + text);
            }
        }
    }
}
