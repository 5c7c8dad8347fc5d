/*
 * Media subtype that the factory builds for the "ImageFilter" tag.
 */
using UnityEngine;

namespace VRGallery {
    public class MediaFilter : Media {
        public MediaFilter() {}
        public MediaFilter(AndroidJavaObject ajo) : base(ajo) {}
    }
}
