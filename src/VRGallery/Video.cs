/*
 * Media subtype for the "Video" tag that adds an integer duration, read through "getDuration".
 */
using UnityEngine;

namespace VRGallery {
    public class Video : Media {
        public Video() {}
        public Video(AndroidJavaObject ajo) : base(ajo) {}

        public int Duration {
            get => GetAndroidMethod<int>("getDuration");
            set => SetAndroidMethod<int>("getDuration", ref value);
        }
    }
}
