// Stands in for vrgallery.mediaprovider.files.PicturesVideoViewerProvider: the videos of one Pictures
// date group (setDateFilter; without it every video of the shared storage), newest first — the
// video player's list.
using System.Linq;

namespace com.quavilor.vrgallery.mediaprovider.files
{
    public class PicturesVideoViewerProvider : MediaProvider
    {
        private int _dateFilter;

        public static PicturesVideoViewerProvider create() { return new PicturesVideoViewerProvider(); }

        public void setDateFilter(int dateFilter)
        {
            _dateFilter = dateFilter;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            return MediaOnly(PicturesQuery.InGroup(_dateFilter).Where(r => r.IsVideo));
        }
    }
}
