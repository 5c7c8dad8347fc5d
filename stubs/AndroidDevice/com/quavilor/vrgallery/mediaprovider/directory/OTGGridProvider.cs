// Stands in for vrgallery.mediaprovider.directory.OTGGridProvider: one folder of the USB stick
// (setPath; the stick's root is what OtgMountReceiver reported), folders first, then the media,
// each in the app's sort order (setSortOptions). A path that no longer exists (stick pulled) gives
// an empty list.
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.directory
{
    public class OTGGridProvider : MediaProvider
    {
        private string _path;

        public static OTGGridProvider create() { return new OTGGridProvider(); }

        public void setPath(string path)
        {
            _path = path;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var b = new Built();
            b.Items.AddRange(OtgFolder.Folders(_path, SortBy, Order));
            foreach (var r in OtgFolder.Media(_path, SortBy, Order)) b.Items.Add(MediaItem.FromRecord(r));
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
