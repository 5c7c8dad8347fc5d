// Stands in for vrgallery.mediaprovider.subtitle.SubtitleProvider: the subtitle tracks offered for
// a video (setVideoName = the video's file name). Entry 0 is "no subtitles"
// ("video_subtitle_closed_caption", DataPath ""). Then one "Subtitle" per track: the .srt files of
// the shared storage, of the mounted USB stick and of the folders the video plug-in was asked to
// look in (VideoController.refreshSubtitleList), where "name.srt", "name.en.srt", "name.fr.srt" in
// one folder are one track in several languages (DataPath = the untagged file, else the first one;
// DisplayName = its file name). Tracks named after the video come first, then the others by name.
// findIndex(callback, path less extension) reports the video's own track, else 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.subtitle
{
    public class SubtitleProvider : MediaProvider
    {
        private string _videoName;

        public static SubtitleProvider create() { return new SubtitleProvider(); }

        public void setVideoName(string videoName)
        {
            _videoName = videoName;
            if (Requested) RebuildAndNotify();
        }

        /// <summary>
        /// The subtitle list asks for the video's own track by the video's path less its extension:
        /// the first track starting with it, else closed captions (0).
        /// </summary>
        public override void findIndex(string callback, string data)
        {
            if (data == null) return;
            var items = getContentList().Items;
            Send(callback, Enumerable.Range(0, items.Count).FirstOrDefault(n => items[n].DataPath.StartsWith(data + ".", StringComparison.Ordinal)).ToString());
        }

        /// <summary>Every .srt file the device can see (hidden folders skipped).</summary>
        internal static List<string> AllSubtitleFiles()
        {
            var roots = new List<string> { MediaStore.StorageRoot };
            var otg = com.quavilor.androidvrframework.utils.OtgMountReceiver.MountedRoot;
            if (!string.IsNullOrEmpty(otg)) roots.Add(otg);
            roots.AddRange(com.quavilor.androidvrvideo.VideoController.SubtitleFolders);
            var files = new HashSet<string>(StringComparer.Ordinal);
            foreach (var root in roots.Where(Directory.Exists))
            {
                bool recursive = root == MediaStore.StorageRoot || root == otg;
                Collect(new DirectoryInfo(root), recursive, files);
            }
            return files.ToList();
        }

        private static void Collect(DirectoryInfo dir, bool recursive, HashSet<string> into)
        {
            try
            {
                foreach (var f in dir.GetFiles("*.srt"))
                    if (!f.Name.StartsWith(".", StringComparison.Ordinal)) into.Add(f.FullName);
                if (!recursive) return;
                foreach (var d in dir.GetDirectories())
                    if (!d.Name.StartsWith(".", StringComparison.Ordinal) && (d.Attributes & FileAttributes.ReparsePoint) == 0)
                        Collect(d, true, into);
            }
            catch (Exception) { }
        }

        protected override Built Build()
        {
            var b = new Built();
            b.Items.Add(new MediaItem("Subtitle") { DisplayName = Text("video_subtitle_closed_caption"), DataPath = string.Empty });
            var videoStem = Path.GetFileNameWithoutExtension(_videoName ?? string.Empty);
            var tracks = AllSubtitleFiles()
                .GroupBy(f =>
                {
                    string stem, lang;
                    Srt.SplitName(f, out stem, out lang);
                    return Path.GetDirectoryName(f) + "/" + stem;
                })
                .Select(g =>
                {
                    var files = g.OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
                    string main = files.FirstOrDefault(f => { string s, l; Srt.SplitName(f, out s, out l); return l == null; }) ?? files[0];
                    string stem, lang;
                    Srt.SplitName(main, out stem, out lang);
                    return new { Path = main, Stem = stem };
                })
                .OrderBy(t => string.Equals(t.Stem, videoStem, StringComparison.OrdinalIgnoreCase) ? 0 : 1)
                .ThenBy(t => Path.GetFileName(t.Path), StringComparer.OrdinalIgnoreCase)
                .ThenBy(t => t.Path, StringComparer.Ordinal);
            foreach (var t in tracks)
            {
                b.Items.Add(new MediaItem("Subtitle")
                {
                    Id = MediaStore.IdOf(t.Path),
                    DisplayName = Path.GetFileName(t.Path),
                    DataPath = t.Path,
                    MimeType = MediaInfo.MimeTypeOf(t.Path)
                });
            }
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
