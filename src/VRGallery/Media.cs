/*
 * Textured-file model shared by images, videos, filters and subcategories. It adds a 360 flag and
 * thumbnail data, both read through GetAndroidMethod.
 */
using UnityEngine;

namespace VRGallery {
    public class Media : Solutions.ContentManaging.Models.TexturedFile {
        public Media() {}
        public Media(AndroidJavaObject ajo) : base(ajo) {}


        public bool Is360 {
            get => GetAndroidMethod<bool>("is360");
            set => SetAndroidMethod<bool>("is360", ref value);
        }

        /// <summary>
        /// Thumbnail data as a string, read through "getThumbData".
        /// </summary>
        public string ThumdData {
            get => GetAndroidMethod<string>("getThumbData");
            set => SetAndroidMethod<string>("getThumbData", ref value);
        }
    }
}
