/*
 * Sortable provider for the images of one album, bound to the native AlbumImagesProvider class.
 * The album comes from the content's BucketId at construction and is handed to the native object
 * with setAlbumId right after the base Init creates it.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidAlbumProvider : AndroidSortableProvider
    {
        private readonly int _albumId;

        public AndroidAlbumProvider(Content content) 
        {
            _albumId = content.BucketId;
        }

        public override void Init()
        {
            base.Init();
            JavaObject.Call("setAlbumId",_albumId);
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.AlbumMainList;
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.album.AlbumImagesProvider";
        }
    }
}
