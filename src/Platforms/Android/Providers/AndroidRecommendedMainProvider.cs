/*
 * Creates the Java recommended main list for one folder bucket with both trailing create flags
 * false, and reports the main-list provider type.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using UnityEngine;

namespace Platforms.Android.Providers
{
    public class AndroidRecommendedMainProvider : AndroidBaseProvider
    {
        private readonly int _categoryId;

        public AndroidRecommendedMainProvider(Content content)
        {
            // Requires a VRGallery.Folder; any other Content type throws on the cast, and null
            // throws when BucketId is read.
            var selectedContent = (VRGallery.Folder) content;

            _categoryId = selectedContent.BucketId;
        }

        public override void Init()
        {
            using (var androidJavaClass = new AndroidJavaClass(GetClassName()))
            {
                // Both flags are false here, unlike the video and viewer variants that create the
                // same Java class.
                JavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("create", _categoryId, false, false);
                _id = JavaObject.Call<string>("getId");
            }
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.recommended.RecommendedMainList";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedMainList;
        }
    }

}
