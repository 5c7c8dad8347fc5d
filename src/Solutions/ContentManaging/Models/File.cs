/*
 * Adds per-file properties to Content, each read from its Java getter on first access and cached,
 * or supplied through its setter. IsCorrupted stands apart: it is stored on the C# object only,
 * never read from Java.
 */
using UnityEngine;

namespace Solutions.ContentManaging.Models
{
    public class File : Content
    {
        public File()
        {
        }


        public File(AndroidJavaObject ajo) : base(ajo)
        {
        }

        public string CloudId
        {
            get { return GetAndroidMethod<string>("getCloudId"); }
            set { SetAndroidMethod("getCloudId", ref value); }
        }

        public string Data
        {
            // The key is the Java getter name, getDataPath, not the property name, so setting Data
            // overrides that cached entry.
            get { return GetAndroidMethod<string>("getDataPath"); }
            set { SetAndroidMethod("getDataPath", ref value); }
        }

        public string ContentId
        {
            get { return GetAndroidMethod<string>("getContentId"); }
            set { SetAndroidMethod("getContentId", ref value); }
        }

        public string MimeType
        {
            get { return GetAndroidMethod<string>("getMimeType"); }
            set { SetAndroidMethod("getMimeType", ref value); }
        }

        public long DateTaken
        {
            get
            {
                return GetAndroidMethod<long>("getDateTaken");
            }
            set { SetAndroidMethod("getDateTaken", ref value); }
        }

        /// <summary>
        /// Not in the cache, so DebugFile does not list it.
        /// </summary>
        public bool IsCorrupted { get; set; }
    }
}
