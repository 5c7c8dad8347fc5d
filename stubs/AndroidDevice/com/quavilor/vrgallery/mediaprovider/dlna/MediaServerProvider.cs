// Stands in for vrgallery.mediaprovider.dlna.MediaServerProvider: the media servers (DLNA/UPnP)
// found on the local network. The network is a folder (NetworkRoot) and each visible sub-folder of
// it is one server: a "Server" item (DisplayName = the folder's name, DataPath = "MediaServerXROOTY1Z/"
// + the name, as the app's breadcrumb splits it; containers below are "MediaServerXROOTY1Z/server/folder",
// ContentId = "0", its root container, BucketId = its bucket id), by name.
// After the list is reported, the devices callback (setDevicesCallback, "OnMessageReceived") gets
// "complete", or "no_items_in_folder" when no server answers, or "no_network" when there is no
// network (the device's network off, or NetworkRoot unset or missing).
// Host/test settings (static): NetworkRoot; ServiceRunning (false after
// MediaController.disconnectDlnaService, true again on the next scan).
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider.dlna
{
    public class MediaServerProvider : MediaProvider
    {
        public static string NetworkRoot;
        public static bool ServiceRunning;

        private string _devicesCallback;
        private string _status;

        public static MediaServerProvider create() { return new MediaServerProvider(); }

        public void setDevicesCallback(string callback)
        {
            _devicesCallback = callback;
        }

        internal static bool NetworkUp
        {
            get { return UnityEngine.Application.internetReachability != UnityEngine.NetworkReachability.NotReachable && !string.IsNullOrEmpty(NetworkRoot) && System.IO.Directory.Exists(NetworkRoot); }
        }

        protected override Built Build()
        {
            var b = new Built();
            if (!NetworkUp)
            {
                _status = "no_network";
                return b;
            }
            ServiceRunning = true;
            foreach (var d in MediaStore.VisibleSubfolders(NetworkRoot))
            {
                b.Items.Add(new MediaItem("Server")
                {
                    Id = MediaStore.IdOf(d.FullName),
                    BucketId = MediaStore.BucketIdOf(d.FullName),
                    DisplayName = d.Name,
                    DataPath = Virtual(d.FullName),
                    ContentId = "0"
                });
            }
            b.Items.Sort((x, y) => MediaStore.CompareNames(x.DisplayName, y.DisplayName));
            b.ContentSize = b.Items.Count;
            _status = b.Items.Count == 0 ? "no_items_in_folder" : "complete";
            return b;
        }

        /// <summary>A server's or container's DataPath: the app's root marker, then the path below NetworkRoot.</summary>
        internal static string Virtual(string path) => "MediaServerXROOTY1Z/" + System.IO.Path.GetRelativePath(NetworkRoot, path);

        /// <summary>The folder a DataPath stands for.</summary>
        internal static string Local(string data) => data.StartsWith("MediaServerXROOTY1Z/") ? System.IO.Path.Combine(NetworkRoot, data.Substring(20)) : data;

        protected override void AfterMetadataLoaded()
        {
            Send(_devicesCallback, _status);
        }
    }
}
