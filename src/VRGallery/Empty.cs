/*
 * Content subtype for the "Empty" tag, with no members of its own.
 */
using UnityEngine;

namespace VRGallery {
    public class Empty : Solutions.ContentManaging.Models.Content {
        public Empty() {}
        public Empty(AndroidJavaObject ajo) : base(ajo) {}
    }
}
