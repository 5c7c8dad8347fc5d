/*
 * Uses the same native album class and album selection as AndroidAlbumProvider and differs only in
 * reporting the AlbumViewerList provider type.
 */
using Platforms.Android;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidAlbumViewerProvider : AndroidAlbumProvider
    {
        public AndroidAlbumViewerProvider(Content content) : base(content)
        {
        }
        
        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumViewerList;
        }
    }
}
