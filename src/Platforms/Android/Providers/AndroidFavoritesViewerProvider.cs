/*
 * Uses the same native favorites class as AndroidFavoritesProvider and reports the
 * FavoriteViewerList provider type instead.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidFavoritesViewerProvider : AndroidFavoritesProvider
    {
        public AndroidFavoritesViewerProvider(Content content) : base(content)
        {
        }
        
        public override ProviderType GetProviderType()
        {
            return ProviderType.FavoriteViewerList;
        }
    }
}
