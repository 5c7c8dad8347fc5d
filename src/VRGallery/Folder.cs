/*
 * File subtype for the "Folder" tag that exposes an item count, read through "getItemCount".
 */
using UnityEngine;

namespace VRGallery {
    public class Folder : Solutions.ContentManaging.Models.File {
        public Folder() {}
        public Folder(AndroidJavaObject ajo) : base(ajo) {}

        public int ItemCount {
            get => GetAndroidMethod<int>("getItemCount");
            set => SetAndroidMethod<int>("getItemCount", ref value);
        }
    }
}
