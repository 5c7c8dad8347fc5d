/*
 * Builds the same Java main list as the plain main provider from a folder's bucket id, but with
 * both create flags true, and reports itself as the main video list.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using UnityEngine;

namespace Platforms.Android.Providers
{
    public class AndroidRecommendedMainVideoProvider : AndroidBaseProvider
    {
        private readonly int _categoryId;

        public AndroidRecommendedMainVideoProvider(Content content)
        {
            var selectedContent = (VRGallery.Folder)content;

            _categoryId = selectedContent.BucketId;
        }

        public override void Init()
        {
            using (var androidJavaClass = new AndroidJavaClass(GetClassName()))
            {
                // JavaObject and _id are set here in this class; the using block disposes only the
                // class handle, not the object that create returns.
                JavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("create", _categoryId, true, true);
                _id = JavaObject.Call<string>("getId");
            }
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.recommended.RecommendedMainList";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedMainVideoList;
        }
    }
}
