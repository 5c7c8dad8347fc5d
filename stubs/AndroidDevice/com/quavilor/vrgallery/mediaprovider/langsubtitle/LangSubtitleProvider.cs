// Stands in for vrgallery.mediaprovider.langsubtitle.LangSubtitleProvider: the languages of the
// chosen subtitle track (setPaths(videoPath, subtitlePath)): one "LangSubtitle" per .srt file
// beside the subtitle with the same name ("name.en.srt" → "English", "name.srt" → "Default", an
// unknown tag as itself), the untagged file first, then by file name. DisplayName is the name the app selects and that the video
// plug-in's subtitle updates carry. No track (closed captions) gives an empty list.
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.langsubtitle
{
    public class LangSubtitleProvider : MediaProvider
    {
        private string _videoPath;
        private string _subtitlePath;

        public static LangSubtitleProvider create() { return new LangSubtitleProvider(); }

        public void setPaths(string videoPath, string subtitlePath)
        {
            _videoPath = videoPath;
            _subtitlePath = subtitlePath;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var b = new Built();
            foreach (var f in Srt.TrackFiles(_subtitlePath))
            {
                b.Items.Add(new MediaItem("LangSubtitle")
                {
                    Id = MediaStore.IdOf(f),
                    DisplayName = Srt.LanguageName(f),
                    DataPath = f,
                    MimeType = MediaInfo.MimeTypeOf(f)
                });
            }
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
