/*
 * Provider bound to the native PicturesSideListProvider class; it adds nothing to the base Init
 * and reports PicturesSideList.
 */
using Platforms.Android;
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidPicturesSideListProvider : AndroidBaseProvider
    {
        public AndroidPicturesSideListProvider(Content content)
        {
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.files.PicturesSideListProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.PicturesSideList;
        }
    }
}
