/*
 * Sortable provider bound to the native FavoritesProvider class that reports FavoriteMainList; it
 * adds no setup of its own after the base Init.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidFavoritesProvider : AndroidSortableProvider
    {
        public AndroidFavoritesProvider(Content content)
        {
        }
        
        public override ProviderType GetProviderType()
        {
            return ProviderType.FavoriteMainList;
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.favorites.FavoritesProvider";
        }
    }
}
