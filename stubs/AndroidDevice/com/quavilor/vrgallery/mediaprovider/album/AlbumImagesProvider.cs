// Stands in for vrgallery.mediaprovider.album.AlbumImagesProvider: the media (pictures and videos)
// of one album, setAlbumId(bucket id), sorted by the app's sort options (setSortOptions). The
// Favourites bucket id gives the favourites.
using System.Collections.Generic;
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.favorites;

namespace com.quavilor.vrgallery.mediaprovider.album
{
    public class AlbumImagesProvider : MediaProvider
    {
        private int AlbumId;

        public static AlbumImagesProvider create() { return new AlbumImagesProvider(); }

        public void setAlbumId(int albumId)
        {
            AlbumId = albumId;
            if (Requested) RebuildAndNotify();
        }

        internal static IEnumerable<MediaRecord> AlbumMedia(int albumId)
        {
            if (albumId == FavoritesProvider.BUCKET_ID) return FavoritesProvider.Records();
            return MediaStore.Scan(MediaStore.StorageRoot).Where(r => r.BucketId == albumId);
        }

        protected override Built Build()
        {
            return MediaOnly(MediaStore.Sort(AlbumMedia(AlbumId), SortBy, Order));
        }
    }
}
