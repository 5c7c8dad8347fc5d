// Stands in for vrgallery.mediaprovider.favorites.FavoritesProvider: the media the user marked as
// favourites (on the device a flag in the gallery's database), sorted by the app's sort options.
// Favourites are kept here, per process:
//   FavoritesProvider.setFavorite(path, true/false)   mark / unmark a file (host/test input)
//   FavoritesProvider.Favorite = path                 the same, as a host setting (--device)
//   FavoritesProvider.isFavorite(path), Paths
//   FavoritesProvider.BUCKET_ID                       the album id of the Favourites entry
//                                                     (MediaController.getFavoritesBucketId)
// Marking calls MediaStore.NotifyChange, so listening lists refresh.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.mediaprovider.favorites
{
    public class FavoritesProvider : MediaProvider
    {
        /// <summary>Java's "favorites".hashCode(): an id no folder's bucket id collides with in practice.</summary>
        public static readonly int BUCKET_ID = MediaStore.JavaHash("favorites");

        private static readonly HashSet<string> _paths = new HashSet<string>(StringComparer.Ordinal);

        public static FavoritesProvider create() { return new FavoritesProvider(); }

        public static void setFavorite(string path, bool favorite)
        {
            var full = Path.GetFullPath(path);
            lock (_paths)
            {
                if (favorite) _paths.Add(full);
                else _paths.Remove(full);
            }
            MediaStore.NotifyChange();
        }

        /// <summary>Host setting: marks one more file (--device FavoritesProvider.Favorite=PATH).</summary>
        public static string Favorite { set { setFavorite(value, true); } }

        public static bool isFavorite(string path)
        {
            lock (_paths) return _paths.Contains(Path.GetFullPath(path));
        }

        public static IReadOnlyCollection<string> Paths
        {
            get { lock (_paths) return _paths.ToArray(); }
        }

        /// <summary>The favourite files that still exist and are media.</summary>
        internal static List<MediaRecord> Records()
        {
            var list = new List<MediaRecord>();
            foreach (var p in Paths)
            {
                var r = MediaStore.Get(p);
                if (r != null) list.Add(r);
            }
            return list;
        }

        protected override Built Build()
        {
            return MediaOnly(MediaStore.Sort(Records(), SortBy, Order));
        }
    }
}
