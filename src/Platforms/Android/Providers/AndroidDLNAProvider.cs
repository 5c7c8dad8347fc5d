/*
 * Four providers over two native DLNA classes. The server provider binds to MediaServerProvider
 * and registers a devices callback name after Init. The three item providers bind to
 * MediaServerItemsProvider and differ only in the two trailing setup flags (false/false,
 * true/false and true/true) and in the provider type they report. Each item provider needs its
 * content to be a File and copies its Data, BucketId and ContentId for setup.
 */
using Solutions.ContentManaging;
using Platforms.Android;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.Android.Providers
{
    public class AndroidDLNAServerProvider : AndroidBaseProvider
    {
        public AndroidDLNAServerProvider(Content content)
        {
        }

        public override void Init()
        {
            base.Init();
            JavaObject.Call("setDevicesCallback", "OnMessageReceived");
        }
        
        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.dlna.MediaServerProvider";
        }
        
        public override ProviderType GetProviderType()
        {
            return ProviderType.DlnaServer;
        }
    }

    public class AndroidDLNAContentProvider : AndroidBaseProvider
    {
        private readonly string _data;
        private readonly int _bucketId;
        private readonly string _contentId;

        /// <summary>
        /// The cast throws InvalidCastException when content is not a File, before any native
        /// object exists.
        /// </summary>
        public AndroidDLNAContentProvider(Content content) 
        {
            var file = (File) content;
            _data = file.Data;
            _bucketId = content.BucketId;
            _contentId = file.ContentId;
        }

        public override void Init()
        {
            base.Init();
            // Both trailing flags are false here; the viewer variant sets the first one to true,
            // and the video variant sets both.
            JavaObject.Call("setup", _data, _bucketId, _contentId, "OnMessageReceived", false, false);
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.dlna.MediaServerItemsProvider";
        }
        
        public override ProviderType GetProviderType()
        {
            return ProviderType.Dlna;
        }
    }

    public class AndroidDLNAViewerContentProvider : AndroidBaseProvider
    {
        private readonly string _data;
        private readonly int _bucketId;
        private readonly string _contentId;

        public AndroidDLNAViewerContentProvider(Content content)
        {
            var file = (File) content;
            _data = file.Data;
            _bucketId = content.BucketId;
            _contentId = file.ContentId;
        }

        public override void Init()
        {
            base.Init();
            // Same setup as AndroidDLNAContentProvider except that the first trailing flag is
            // true.
            JavaObject.Call("setup", _data, _bucketId, _contentId, "OnMessageReceived", true, false);
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.dlna.MediaServerItemsProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.DlnaViewer;
        }
    }

    public class AndroidDLNAVideoContentProvider : AndroidBaseProvider
    {
        private readonly string _data;
        private readonly int _bucketId;
        private readonly string _contentId;

        public AndroidDLNAVideoContentProvider(Content content) 
        {
            var file = (File) content;
            _data = file.Data;
            _bucketId = content.BucketId;
            _contentId = file.ContentId;
        }

        public override void Init()
        {
            base.Init();
            // Both trailing flags are true, the only difference from
            // AndroidDLNAViewerContentProvider apart from the provider type.
            JavaObject.Call("setup", _data, _bucketId, _contentId, "OnMessageReceived", true, true);
        }

        protected override string GetClassName()
        {
            return "com.quavilor.vrgallery.mediaprovider.dlna.MediaServerItemsProvider";
        }

        public override ProviderType GetProviderType()
        {
            return ProviderType.DlnaVideo;
        }
    }
}
