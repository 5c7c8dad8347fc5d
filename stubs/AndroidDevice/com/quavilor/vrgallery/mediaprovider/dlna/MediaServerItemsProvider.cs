// Stands in for vrgallery.mediaprovider.dlna.MediaServerItemsProvider: one container (folder) of a
// media server, set up with setup(data, bucketId, contentId, messageCallback, viewerMode, onlyVideo),
// where data is the server's or a folder's DataPath ("MediaServerXROOTY1Z/server/folder").
//   grid (viewerMode false): the sub-containers ("Folder", ContentId = their path inside the server,
//     BucketId = the server's), then the media, by name;
//   viewer (viewerMode true): the media only; onlyVideo keeps only videos.
// After the list is reported, messageCallback gets "on_content_browse_loaded", or
// "no_items_in_folder" when the container is empty, "not_available" when the server or folder is
// gone, "no_network" when the network is (see MediaServerProvider.NetworkRoot).
using System.IO;
using System.Linq;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.dlna
{
    public class MediaServerItemsProvider : MediaProvider
    {
        private string _data;
        private int _bucketId;
        private string _contentId;
        private string _messageCallback;
        private bool _viewerMode;
        private bool _onlyVideo;
        private string _status;

        public static MediaServerItemsProvider create() { return new MediaServerItemsProvider(); }

        public void setup(string data, int bucketId, string contentId, string messageCallback, bool viewerMode, bool onlyVideo)
        {
            _data = data;
            _bucketId = bucketId;
            _contentId = contentId;
            _messageCallback = messageCallback;
            _viewerMode = viewerMode;
            _onlyVideo = onlyVideo;
            if (Requested) RebuildAndNotify();
        }

        protected override Built Build()
        {
            var b = new Built();
            if (!MediaServerProvider.NetworkUp) { _status = "no_network"; return b; }
            var data = string.IsNullOrEmpty(_data) ? null : MediaServerProvider.Local(_data);
            if (data == null || !Directory.Exists(data)) { _status = "not_available"; return b; }
            var root = Path.GetFullPath(MediaServerProvider.NetworkRoot);
            if (!Path.GetFullPath(data).StartsWith(root)) { _status = "not_available"; return b; }
            if (!_viewerMode && !_onlyVideo)
            {
                foreach (var d in MediaStore.VisibleSubfolders(data).OrderBy(d => d.Name, System.StringComparer.OrdinalIgnoreCase))
                {
                    b.Items.Add(new MediaItem("Folder")
                    {
                        Id = MediaStore.IdOf(d.FullName),
                        BucketId = _bucketId,
                        DisplayName = d.Name,
                        DataPath = MediaServerProvider.Virtual(d.FullName),
                        ContentId = ServerRelative(d.FullName),
                        ItemCount = MediaStore.VisibleSubfolders(d.FullName).Count + MediaStore.ListFolder(d.FullName).Count
                    });
                }
            }
            var media = MediaStore.Sort(MediaStore.ListFolder(data), MediaStore.SortByName, MediaStore.OrderAscending)
                .Where(r => !_onlyVideo || r.IsVideo);
            foreach (var r in media)
            {
                var item = MediaItem.FromRecord(r);
                item.ContentId = ServerRelative(r.Path);
                item.BucketId = _bucketId;
                b.Items.Add(item);
            }
            b.ContentSize = b.Items.Count;
            _status = b.Items.Count == 0 ? "no_items_in_folder" : "on_content_browse_loaded";
            return b;
        }

        /// <summary>The object id inside its server: the path below the server's folder.</summary>
        private static string ServerRelative(string path)
        {
            var root = Path.GetFullPath(MediaServerProvider.NetworkRoot).TrimEnd('/') + "/";
            var full = Path.GetFullPath(path);
            if (!full.StartsWith(root)) return full;
            var rest = full.Substring(root.Length);
            int slash = rest.IndexOf('/');
            return slash < 0 ? "0" : rest.Substring(slash + 1);
        }

        protected override void AfterMetadataLoaded()
        {
            Send(_messageCallback, _status);
        }
    }
}
