/*
 * Viewer counterpart of AndroidPicturesProvider, built directly on AndroidBaseProvider. The
 * content's Id, cast to int, goes through setDateFilter after the base Init, with the native
 * PicturesViewerProvider class and the PicturesViewerList type.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidPicturesViwerProvider : AndroidBaseProvider
    {
        private readonly int _listId;
        private readonly bool _gridMode;
        private readonly bool _onlyVideo;

        public AndroidPicturesViwerProvider(Content content)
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
            return "com.quavilor.vrgallery.mediaprovider.files.PicturesViewerProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.PicturesViewerList;
        }
    }
}
