/*
 * Nested serializable structs mirror the JSON of album and media-item listings. Albums and
 * MediaItems each hold one page plus a nextPageToken, and each item nests further structs for
 * metadata. Because these are structs, assigning one copies its fields, but the arrays inside are
 * still shared references. Counts and sizes such as mediaItemsCount, width and height arrive as
 * strings, so callers must parse them.
 */
namespace Solutions.GooglePhotosAPI.Model {
    public class GooglePhotos {
        [System.Serializable]
        public struct Albums {
            public Album[] albums;

            /// <summary>
            /// NextPage is not in the response if there are no more albums
            /// </summary>
            public string nextPageToken;

            /// <summary>
            /// Throws NullReferenceException while albums is null, so check IsReady first; an empty
            /// page gives 0.
            /// </summary>
            public int Length => albums.Length;

            /// <summary>
            /// True whenever the array exists, including when it is empty.
            /// </summary>
            public bool IsReady => albums != null;

            /// <summary>
            /// Follows normal array rules, so an index outside 0 to Length - 1 throws.
            /// </summary>
            public Album this[int i] => albums[i];

            public override string ToString() =>
                "Has Albums: " + (albums != null) +
                "\nNextPageToken: " + nextPageToken + "\n";

            /// <summary>
            /// Returns the array itself, so changes to its elements are seen through this struct
            /// too.
            /// </summary>
            public Album[] GetAlbums() => albums;
        }

        [System.Serializable]
        public struct Album
        {
            public string id;
            public string title;
            public string productUrl;
            public bool isWritable;
            public string mediaItemsCount;
            public string coverPhotoBaseUrl;
            public string coverPhotoMediaItemId;

            public override string ToString() =>
                "ID: " + id + "\nTitle: " + title + "\nProductUrl: " + productUrl +
                "\nIsWritable: " + isWritable + "\nMediaItemsCount: " + mediaItemsCount +
                "\nCoverPhotoBaseUrl: " + coverPhotoBaseUrl + "\nCoverPhotoMediaItemId: " + coverPhotoMediaItemId + "\n";
        }

        [System.Serializable]
        public struct MediaItems {
            public MediaItem[] mediaItems;

            /// <summary>
            /// NextPage is not in the response if there are no more mediaItems
            /// </summary>
            public string nextPageToken;

            /// <summary>
            /// Like Albums.Length, this throws while mediaItems is null.
            /// </summary>
            public int Length => mediaItems.Length;

            public bool IsReady => mediaItems != null;

            public MediaItem this[int i] => mediaItems[i];

            public override string ToString() =>
              "Has Albums: " + (mediaItems != null) +
              "\nNextPageToken: " + nextPageToken + "\n";

            public MediaItem[] GetMediaItems() => mediaItems;
        }

        [System.Serializable]
        public struct MediaItem {
            public string id;
            public string description;
            public string productUrl;
            public string baseUrl;
            public string mimeType;
            public string filename;
            public MediaMetadata mediaMetadata;

            public override string ToString() =>
              "ID: " + id + "\ndescription: " + description + "\nProductUrl: " + productUrl +
              "\nbaseUrl: " + baseUrl + "\nmimeType: " + mimeType +
              "\nfilename: " + filename + "\nmediaMetadata: " + mediaMetadata + "\n";
        }

        [System.Serializable]
        public struct MediaMetadata {
            public string creationTime;
            public string width;
            public string height;
            /// <summary>
            /// MediaMetadata.ToString leaves video out, so its fields show only when read directly.
            /// </summary>
            public Video video;

            public override string ToString() =>
              "CreationTime: " + creationTime +
              "\nWidth: " + width + "\nHeight: " + height + "\n";
        }

        [System.Serializable]
        public struct Video {
            public string cameraMake;
            public string cameraModel;
            /// <summary>
            /// fps is the only numeric field in these structs; all other values stay as text.
            /// </summary>
            public float fps;
            public string status;

            public override string ToString() =>
              "CameraMake: " + cameraMake + "\nCameraModel: " + cameraModel +
              "\nFPS: " + fps + "\nStatus: " + status + "\n";
        }
    }
}
