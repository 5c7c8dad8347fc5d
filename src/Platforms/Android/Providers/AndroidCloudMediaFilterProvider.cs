/*
 * Uses the same native image filter class and setup as AndroidMediaFilterProvider, but reports
 * FilterCloudType instead of FilterLocalList.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{

    public class AndroidCloudMediaFilterProvider : AndroidMediaFilterProvider
    {
        public AndroidCloudMediaFilterProvider(Content Content) : base(Content)
        {
        }
        
        public override ProviderType GetProviderType()
        {
            return ProviderType.FilterCloudType;
        }
    }
}
