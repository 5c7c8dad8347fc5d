/*
 * Wraps a Java-side recommended content list for one subcategory. The constructor copies the
 * subcategory's bucket, tag and group values and the caller's viewer and video-only flags. Init
 * later passes all five to the Java class's static create method and reads back the object's id.
 */
using Solutions.ContentManaging;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidRecommendedContentProvider : AndroidBaseProvider
    {
        private readonly int _categoryId;
        private readonly string _tag;
        private readonly int _groupId;
        private readonly bool _onlyVideo;
        private readonly bool _viewerMode;

        public AndroidRecommendedContentProvider(Content content, bool viewerMode, bool onlyVideo)
        {
            // The cast throws InvalidCastException unless content is a SubCategory; a null content
            // passes the cast but throws when BucketId is read.
            var selectedContent = (SubCategory) content;

            _categoryId = selectedContent.BucketId;
            _tag = selectedContent.Tag;
            _groupId = selectedContent.GroupId;
            _onlyVideo = onlyVideo;
            _viewerMode = viewerMode;
        }

        public override void Init()
        {
            using (var androidJavaClass = new AndroidJavaClass(GetClassName()))
            {
                JavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("create", _categoryId, _tag, _groupId, _viewerMode, _onlyVideo);
                _id = JavaObject.Call<string>("getId");
            }
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.recommended.RecommendedContentList";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.RecommendedContentList;
        }
    }
}
