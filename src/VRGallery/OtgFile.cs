/*
 * File subtype for the "OtgFile" tag that adds no members.
 */
using UnityEngine;

namespace VRGallery {
    public class OtgFile : Solutions.ContentManaging.Models.File {
        public OtgFile() {}
        public OtgFile(AndroidJavaObject ajo) : base(ajo) {}
    }
}
