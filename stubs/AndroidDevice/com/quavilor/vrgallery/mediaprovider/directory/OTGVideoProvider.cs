// Stands in for vrgallery.mediaprovider.directory.OTGVideoProvider: the videos of one USB-stick
// folder (setPath), in the app's sort order — the video player's list.
using System.Linq;

namespace com.quavilor.vrgallery.mediaprovider.directory
{
    public class OTGVideoProvider : MediaProvider
    {
        private string _path;

        public static OTGVideoProvider create() { return new OTGVideoProvider(); }

        public void setPath(string path)
        {
            _path = path;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            return MediaOnly(OtgFolder.Media(_path, SortBy, Order).Where(r => r.IsVideo));
        }
    }
}
