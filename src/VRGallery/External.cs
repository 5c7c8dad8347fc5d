/*
 * File subtype for the "External" tag that adds no members.
 */
using UnityEngine;

namespace VRGallery {
    public class External : Solutions.ContentManaging.Models.File {
        public External() {  }
        public External(AndroidJavaObject ajo) : base(ajo) {}
    }
}
