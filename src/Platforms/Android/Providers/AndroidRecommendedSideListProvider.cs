/*
 * Points the inherited Android provider logic at the Java recommended side-list class and reports
 * the side-list type; the content argument is ignored and no state is kept.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;

namespace Platforms.Android.Providers
{
    public class AndroidRecommendedSideListProvider : AndroidBaseProvider
    {
        public AndroidRecommendedSideListProvider(Content content) {}

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.recommended.RecommendedSideListProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedSideList;
        }
    }
}
