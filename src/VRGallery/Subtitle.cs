/*
 * File subtype for the "Subtitle" tag that adds no members.
 */
using UnityEngine;

namespace VRGallery {
    public class Subtitle : Solutions.ContentManaging.Models.File {
        public Subtitle() {}
        public Subtitle(AndroidJavaObject ajo) : base(ajo) {}
    }
}
