/*
 * Image subtype that the factory builds for the "Panorama" class tag, with no extra members.
 */
using UnityEngine;

namespace Models.Content.File.TexturedFile.Media.Image {
    public class PanoramaImage : Image{
        public PanoramaImage() {}
        public PanoramaImage(AndroidJavaObject ajo) : base(ajo) {}
    }
}
