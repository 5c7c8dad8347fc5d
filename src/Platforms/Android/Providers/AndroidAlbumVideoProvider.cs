/*
 * Reuses the album provider's bucket-id filtering, so Init still sends setAlbumId after base
 * initialisation, but swaps in the native videos class and its own provider type.
 */
using Platforms.Android;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    /// <summary>
    /// Same album filter, but backed by the native videos provider class.
    /// </summary>
    public class AndroidAlbumVideoProvider:AndroidAlbumProvider
    {
        /// <summary>
        /// Passing content up stores its BucketId as the album filter.
        /// </summary>
        public AndroidAlbumVideoProvider(Content content) : base(content)
        {
        }
        
        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.album.AlbumVideosProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumVideoList;
        }
    }
}
