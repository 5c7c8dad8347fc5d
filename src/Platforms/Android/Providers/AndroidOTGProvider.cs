/*
 * Sortable provider bound to the native OTGGridProvider class for one directory. The content must
 * be a File; its Data is kept as the directory path and passed to setPath after the base Init
 * creates the native object.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidOTGProvider : AndroidSortableProvider
    {
        private readonly string _pathDir;

        public AndroidOTGProvider(Content content) 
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
            return "com.quavilor.vrgallery.mediaprovider.directory.OTGGridProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.Usb;
        }
    }
}
