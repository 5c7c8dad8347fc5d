// Stands in for vrgallery.mediaprovider.files.PicturesViewerProvider: the media of one Pictures date
// group (setDateFilter: 0 = all, else a year) in the grid's order (newest first), without headers —
// the list the viewer swipes through.
namespace com.quavilor.vrgallery.mediaprovider.files
{
    public class PicturesViewerProvider : MediaProvider
    {
        private int _dateFilter;

        public static PicturesViewerProvider create() { return new PicturesViewerProvider(); }

        public void setDateFilter(int dateFilter)
        {
            _dateFilter = dateFilter;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            return MediaOnly(PicturesQuery.InGroup(_dateFilter));
        }
    }
}
