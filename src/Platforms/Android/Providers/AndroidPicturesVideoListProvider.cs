/*
 * Provider bound to the native PicturesVideoViewerProvider class; it adds nothing to the base Init
 * and reports the PicturesVideoList provider type.
 */
using Platforms.Android;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidPicturesVideoListProvider : AndroidBaseProvider
    {
        public AndroidPicturesVideoListProvider(Content content)
        {
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.files.PicturesVideoViewerProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.PicturesVideoList;
        }
    }
}
