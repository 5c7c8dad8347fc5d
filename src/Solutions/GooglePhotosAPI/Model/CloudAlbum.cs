/*
 * A File subclass with the same public fields as GooglePhotos.Album, including mediaItemsCount as
 * a string, so album data can be handled as a File.
 */
using UnityEngine.Networking;
using UnityEngine;
using Solutions.ContentManaging.Models;

namespace Solutions.GooglePhotosAPI.Model {
    public class CloudAlbum : File {
        public string id;
        public string title;
        public string productUrl;
        public bool isWritable;
        public string mediaItemsCount;
        public string coverPhotoBaseUrl;
        public string coverPhotoMediaItemId;
    }
}
