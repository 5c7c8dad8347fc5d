/*
 * Video counterpart of AndroidOTGProvider. It handles the path the same way, sending the File
 * content's Data through setPath after the base Init, but binds to the native OTGVideoProvider
 * class and reports UsbVideos.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidOtgVideoProvider : AndroidSortableProvider
    {
        private readonly string _pathDir;

        public AndroidOtgVideoProvider(Content content)
        {
            var file = (File) content;
            _pathDir = file.Data;
        }

        public override void Init()
        {
            base.Init();
            JavaObject.Call("setPath",_pathDir);
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.directory.OTGVideoProvider";
        }
        public override ProviderType GetProviderType()
        {
            return ProviderType.UsbVideos;
        }
    }
}
