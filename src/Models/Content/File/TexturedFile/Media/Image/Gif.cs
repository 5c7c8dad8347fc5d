/*
 * Image subtype that the factory builds for the "Gif" class tag. It adds no members of its own.
 */
using UnityEngine;

namespace Models.Content.File.TexturedFile.Media.Image {
    public class Gif : Image {
        public Gif() {}
        public Gif(AndroidJavaObject ajo) : base(ajo) {}
    }
}
