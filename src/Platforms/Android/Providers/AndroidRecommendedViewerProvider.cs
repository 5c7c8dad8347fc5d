/*
 * Creates the Java recommended main list for one folder bucket in viewer form, passing true then
 * false as the two trailing create flags, and reports the viewer-list type.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;

namespace Platforms.Android.Providers
{
    public class AndroidRecommendedViewerProvider : AndroidBaseProvider
    {
        private readonly int _categoryId;

        public AndroidRecommendedViewerProvider(Content content)
        {
            // Only folders are accepted; the bucket id is copied once, so later changes to the
            // folder don't reach this provider.
            var selectedContent = (VRGallery.Folder)content;

            _categoryId = selectedContent.BucketId;
        }

        public override void Init()
        {
            using (var androidJavaClass = new UnityEngine.AndroidJavaClass(GetClassName()))
            {
                JavaObject = androidJavaClass.CallStatic<UnityEngine.AndroidJavaObject>("create", _categoryId, true, false);
                _id = JavaObject.Call<string>("getId");
            }
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.recommended.RecommendedMainList";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedViewerList;
        }
    }
}
