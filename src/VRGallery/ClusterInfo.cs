/*
 * Content entry for the "ClusterInfo" tag with two string properties: a location and a date
 * already formatted as text. Both are read through GetAndroidMethod on each access.
 */
using UnityEngine;

namespace VRGallery {
    public class ClusterInfo : Solutions.ContentManaging.Models.Content {
        public ClusterInfo() {}
        public ClusterInfo(AndroidJavaObject ajo) : base(ajo) {}


        public string Location {
            get => GetAndroidMethod<string>("getLocation");
            set => SetAndroidMethod<string>("getLocation", ref value);
        }

        public string DateTakenInString {
            get => GetAndroidMethod<string>("getDateTakenInString");
            set => SetAndroidMethod<string>("getDateTakenInString", ref value);
        }
    }
}
