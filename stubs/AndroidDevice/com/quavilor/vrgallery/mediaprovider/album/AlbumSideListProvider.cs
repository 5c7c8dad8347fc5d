// Stands in for vrgallery.mediaprovider.album.AlbumSideListProvider: the Albums tab's side list.
// Entry 0 is Favourites ("album_favorites", BucketId = FavoritesProvider.BUCKET_ID), then one
// "Folder" per folder of the shared storage that directly holds media (an album = a MediaStore
// bucket), by name. Id and BucketId are the bucket id (Java hashCode of the lower-cased folder
// path), DataPath the folder, ItemCount its media; a folder without a name is "album_no_title".
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.favorites;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.album
{
    public class AlbumSideListProvider : MediaProvider
    {
        public static AlbumSideListProvider create() { return new AlbumSideListProvider(); }

        protected override Built Build()
        {
            var b = new Built();
            b.Items.Add(new MediaItem("Folder")
            {
                Id = FavoritesProvider.BUCKET_ID,
                BucketId = FavoritesProvider.BUCKET_ID,
                DisplayName = Text("album_favorites"),
                ItemCount = FavoritesProvider.Records().Count
            });
            var buckets = MediaStore.Scan(MediaStore.StorageRoot)
                .GroupBy(r => r.Folder)
                .Select(g => new { Folder = g.Key, Name = g.First().FolderName, Bucket = g.First().BucketId, Count = g.Count() })
                .OrderBy(x => x.Name, System.StringComparer.OrdinalIgnoreCase).ThenBy(x => x.Folder, System.StringComparer.Ordinal);
            foreach (var a in buckets)
            {
                b.Items.Add(new MediaItem("Folder")
                {
                    Id = a.Bucket,
                    BucketId = a.Bucket,
                    DisplayName = string.IsNullOrEmpty(a.Name) || a.Folder == MediaStore.StorageRoot ? Text("album_no_title") : a.Name,
                    DataPath = a.Folder,
                    ItemCount = a.Count
                });
            }
            b.ContentSize = b.Items.Count;
            return b;
        }
    }
}
