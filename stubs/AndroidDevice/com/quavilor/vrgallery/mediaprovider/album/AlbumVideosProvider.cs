// Stands in for vrgallery.mediaprovider.album.AlbumVideosProvider: the videos of one album
// (setAlbumId), sorted by the app's sort options — the video player's list.
using System.Linq;
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.mediaprovider.album
{
    public class AlbumVideosProvider : MediaProvider
    {
        private int _albumId;

        public static AlbumVideosProvider create() { return new AlbumVideosProvider(); }

        public void setAlbumId(int albumId)
        {
            _albumId = albumId;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            return MediaOnly(MediaStore.Sort(AlbumImagesProvider.AlbumMedia(_albumId).Where(r => r.IsVideo), SortBy, Order));
        }
    }
}
