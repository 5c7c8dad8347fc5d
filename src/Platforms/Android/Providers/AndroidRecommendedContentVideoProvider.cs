/*
 * Builds the same Java list as the plain recommended content provider, but Init always passes true
 * for both trailing create flags instead of caller-chosen ones, and the provider reports the
 * video-list type.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidRecommendedContentVideoProvider : AndroidBaseProvider
    {
        private readonly int _categoryId;
        private readonly string _tag;
        private readonly int _groupId;
        private readonly bool _onlyVideo;
        private readonly bool _viewerMode;

        public AndroidRecommendedContentVideoProvider(Content content)
        {
            // Only the bucket, tag and group values are taken from the SubCategory; any other
            // Content subtype fails the cast.
            var selectedContent = (SubCategory)content;

            _categoryId = selectedContent.BucketId;
            _tag = selectedContent.Tag;
            _groupId = selectedContent.GroupId;
        }

        public override void Init()
        {
            using (var androidJavaClass = new AndroidJavaClass(GetClassName()))
            {
                // The argument order matches the plain provider: category, tag, group, then the
                // viewer and video-only flags, here both fixed to true.
                JavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("create", _categoryId, _tag, _groupId, true, true);
                _id = JavaObject.Call<string>("getId");
            }
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.recommended.RecommendedContentList";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedContentVideoList;
        }
    }

}
