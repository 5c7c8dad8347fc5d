/*
 * Lists favourite videos through the sortable provider base, supplying only the native class name
 * and the provider type; unlike the album providers, it sends no extra setup call after
 * initialisation.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    /// <summary>
    /// Favourite videos list; the content argument is not used.
    /// </summary>
    public class AndroidFavoritesVideoProvider : AndroidSortableProvider
    {
        public AndroidFavoritesVideoProvider(Content content)
        {
        }
        
        /// <summary>
        /// FavoriteVideoList is distinct from the FavoriteViewerList type used by the favourites
        /// viewer provider.
        /// </summary>
        public override ProviderType GetProviderType()
        {
            return ProviderType.FavoriteVideoList;
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.favorites.FavoritesVideoProvider";
        }
    }
}
