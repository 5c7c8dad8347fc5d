/*
 * Media subtype for the "SubCategory" tag that adds a group id and a tag string, each read through
 * GetAndroidMethod on every access.
 */
using UnityEngine;

namespace VRGallery {
    public class SubCategory : Media {
        public SubCategory() {}
        public SubCategory(AndroidJavaObject ajo) : base(ajo) {}

        public int GroupId {
            get => GetAndroidMethod<int>("getGroupId");
            set => SetAndroidMethod<int>("getGroupId", ref value);
        }

        public string Tag {
            get => GetAndroidMethod<string>("getTag");
            set => SetAndroidMethod<string>("getTag", ref value);
        }
    }
}
