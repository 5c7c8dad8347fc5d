/*
 * Content subtype for the "LangSubtitle" tag that adds no members.
 */
using UnityEngine;

namespace VRGallery {
    public class LangSubtitle : Solutions.ContentManaging.Models.Content {
        public LangSubtitle() { }
        public LangSubtitle(AndroidJavaObject ajo) : base(ajo) { }
    }
}
