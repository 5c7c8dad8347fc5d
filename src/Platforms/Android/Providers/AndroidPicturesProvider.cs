/*
 * Main pictures list provider, built on ScrollInfoProvider and bound to the native
 * PicturesProvider class. The content's Id, cast to int, is kept as a list id and sent through
 * setDateFilter after the base Init.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidPicturesProvider : ScrollInfoProvider
    {
        private readonly int _listId;
        private readonly bool _gridMode;
        private readonly bool _onlyVideo;

        public AndroidPicturesProvider(Content content) 
        {
            _listId = (int) content.Id;
        }

        public override void Init()
        {
            base.Init();
            JavaObject.Call("setDateFilter", _listId);
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.files.PicturesProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.PicturesMainList;
        }
    }
}
