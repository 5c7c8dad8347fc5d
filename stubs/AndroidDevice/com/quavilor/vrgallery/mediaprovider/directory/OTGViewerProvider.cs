// Stands in for vrgallery.mediaprovider.directory.OTGViewerProvider: the media of one USB-stick
// folder (setPath), no folders, in the app's sort order — the viewer's list.
namespace com.quavilor.vrgallery.mediaprovider.directory
{
    public class OTGViewerProvider : MediaProvider
    {
        private string _path;

        public static OTGViewerProvider create() { return new OTGViewerProvider(); }

        public void setPath(string path)
        {
            _path = path;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            return MediaOnly(OtgFolder.Media(_path, SortBy, Order));
        }
    }
}
