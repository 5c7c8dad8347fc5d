// Stands in for vrgallery.mediaprovider.favorites.FavoritesVideoProvider: the favourite videos
// (see FavoritesProvider), sorted by the app's sort options — the video player's list.
using System.Linq;
using AndroidDevice.Internal;

namespace com.quavilor.vrgallery.mediaprovider.favorites
{
    public class FavoritesVideoProvider : MediaProvider
    {
        public static FavoritesVideoProvider create() { return new FavoritesVideoProvider(); }

        protected override Built Build()
        {
            return MediaOnly(MediaStore.Sort(FavoritesProvider.Records().Where(r => r.IsVideo), SortBy, Order));
        }
    }
}
