/*
 * Maps the album side list onto its native provider class; with no Init override, the base
 * initialisation runs alone and no filter or callback is sent afterwards.
 */
using Platforms.Android;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.Android.Providers
{
    /// <summary>
    /// Side list of albums; the content argument is not used.
    /// </summary>
    public class AndroidAlbumSideListProvider : AndroidBaseProvider
    {
        public AndroidAlbumSideListProvider(Content content)
        {
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.album.AlbumSideListProvider";
        }

        /// <summary>
        /// AlbumSideList keeps this list apart from AlbumMainList, the type of the bucket-filtered
        /// album provider.
        /// </summary>
        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumSideList;
        }
    }
}
