/*
 * Image model over a Java object that adds a filter id, read through "getFilterId".
 */
using UnityEngine;

namespace Models.Content.File.TexturedFile.Media.Image {
    /// <summary>
    /// The global:: prefix is required because, inside this namespace, the bare name Media would
    /// bind to the namespace segment rather than the VRGallery class.
    /// </summary>
    public class Image : global::VRGallery.Media {
        public Image() {}
        public Image(AndroidJavaObject ajo) : base(ajo) {}

        public int MediaFilterId {
            get => GetAndroidMethod<int>("getFilterId");
            set => SetAndroidMethod<int>("getFilterId", ref value);
        }
    }
}
