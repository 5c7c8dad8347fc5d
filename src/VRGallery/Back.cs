/*
 * Content entry for the "BackContent" tag that exposes the previous category name through
 * "getPrevCategory".
 */
using UnityEngine;

namespace VRGallery {
    public class Back : Solutions.ContentManaging.Models.Content {
        public Back() {}
        public Back(AndroidJavaObject ajo) : base(ajo) {}

        public string PrevCategory {
            get => GetAndroidMethod<string>("getPrevCategory");
            set => SetAndroidMethod<string>("getPrevCategory", ref value);
        }
    }
}
