// Stands in for vrgallery.mediaprovider.MediaController (getInstance()), the media plug-in's entry
// point: what the app was launched with and a few device facts.
//   getDeepLinkMode()          -1 no deep link; 2 a single file (opens in Pictures); 0 a file of an
//                              album (opens in that album); -1 too when the linked file is not media
//                              or does not exist
//   requestFileFromPath()      the linked file as a list item (Image/Video/…, as the lists make it)
//   requestAlbumFromPath()     its album: a "Folder" item (BucketId = the folder's bucket id)
//   getDeepLinkSeek()/getDeepLinkNeedPlay()   the link's start position (ms) / whether to play
//   getSetupMode()             the app mode (1 all tabs, 2 no cloud, 3 pictures only)
//   getGoogleCode()            the sign-in code handed over at launch ("" when none; null when
//                              the sign-in came back without a code: permission denied);
//                              dismissSignInNotification() clears it
//   notifyOnNextUnmount(clientId, redirectUri)   a sign-in to finish outside VR is pending
//   setDevelopmentMode(b) / getDebugMode()
//   getFavoritesBucketId()     FavoritesProvider.BUCKET_ID
//   checkMinimumStorageAvailable()   free space of the shared storage ≥ MinimumFreeBytes
//   disconnectDlnaService()    stops the DLNA service (MediaServerProvider.ServiceRunning = false)
//   hasReticleSupport()
// Host/test settings (static): SetDeepLink(path, album, seekMs, play) / ClearDeepLink(); SetupMode
// (1); GoogleCode (null: no sign-in came back; "": one came back denied); DebugMode (false); FreeBytes (-1 = measure the drive holding the shared
// storage); MinimumFreeBytes (100 MB); ReticleSupport (true). Read back: DevelopmentMode,
// PendingSignInClientId, PendingSignInRedirectUri, SignInNotificationDismissed.
using System;
using System.IO;
using AndroidDevice.Internal;
using com.quavilor.vrgallery.mediaprovider.favorites;
using com.quavilor.vrgallery.mediaprovider.model;

namespace com.quavilor.vrgallery.mediaprovider
{
    public class MediaController
    {
        public const int DEEP_LINK_NONE = -1, DEEP_LINK_ALBUM_MEDIA = 0, DEEP_LINK_PICTURE_MEDIA = 2;

        public static string DeepLinkPath;
        public static bool DeepLinkAlbum;
        public static int DeepLinkSeekMs;
        public static bool DeepLinkPlay;
        public static int SetupMode = 1;
        public static string GoogleCode;
        public static bool DebugMode;
        public static long FreeBytes = -1;
        public static long MinimumFreeBytes = 100L * 1024 * 1024;
        public static bool ReticleSupport = true;

        public static bool DevelopmentMode;
        public static string PendingSignInClientId;
        public static string PendingSignInRedirectUri;
        public static bool SignInNotificationDismissed;

        private static readonly MediaController Instance = new MediaController();

        public static MediaController getInstance() { return Instance; }

        public static void SetDeepLink(string path, bool album, int seekMs, bool play)
        {
            DeepLinkPath = path;
            DeepLinkAlbum = album;
            DeepLinkSeekMs = seekMs;
            DeepLinkPlay = play;
        }

        public static void ClearDeepLink()
        {
            SetDeepLink(null, false, 0, false);
        }

        private static MediaRecord LinkedRecord()
        {
            return string.IsNullOrEmpty(DeepLinkPath) ? null : MediaStore.Get(DeepLinkPath);
        }

        public int getDeepLinkMode()
        {
            if (LinkedRecord() == null) return DEEP_LINK_NONE;
            return DeepLinkAlbum ? DEEP_LINK_ALBUM_MEDIA : DEEP_LINK_PICTURE_MEDIA;
        }

        public MediaItem requestFileFromPath()
        {
            var r = LinkedRecord();
            return r == null ? null : MediaItem.FromRecord(r);
        }

        public MediaItem requestAlbumFromPath()
        {
            var r = LinkedRecord();
            if (r == null) return null;
            return new MediaItem("Folder")
            {
                Id = r.BucketId,
                BucketId = r.BucketId,
                DisplayName = r.FolderName,
                DataPath = r.Folder,
                ItemCount = MediaStore.ListFolder(r.Folder).Count
            };
        }

        public int getDeepLinkSeek() { return LinkedRecord() == null ? 0 : DeepLinkSeekMs; }

        public bool getDeepLinkNeedPlay() { return LinkedRecord() != null && DeepLinkPlay; }

        public int getSetupMode() { return SetupMode; }

        public string getGoogleCode() { return GoogleCode == null ? string.Empty : GoogleCode.Length == 0 ? null : GoogleCode; }

        public void dismissSignInNotification()
        {
            SignInNotificationDismissed = true;
            GoogleCode = null;
        }

        public void notifyOnNextUnmount(string clientId, string redirectUri)
        {
            PendingSignInClientId = clientId;
            PendingSignInRedirectUri = redirectUri;
            SignInNotificationDismissed = false;
        }

        public void setDevelopmentMode(bool development) { DevelopmentMode = development; }

        public bool getDebugMode() { return DebugMode; }

        public int getFavoritesBucketId() { return FavoritesProvider.BUCKET_ID; }

        public bool checkMinimumStorageAvailable()
        {
            long free = FreeBytes;
            if (free < 0)
            {
                try
                {
                    var dir = Directory.Exists(MediaStore.StorageRoot) ? MediaStore.StorageRoot : Path.GetPathRoot(MediaStore.StorageRoot);
                    free = new DriveInfo(dir).AvailableFreeSpace;
                }
                catch (Exception) { return true; }
            }
            return free >= MinimumFreeBytes;
        }

        public void disconnectDlnaService()
        {
            dlna.MediaServerProvider.ServiceRunning = false;
        }

        public bool hasReticleSupport() { return ReticleSupport; }
    }
}
