/*
 * Image subtype for the "Surround" tag that copies six crop and full-panorama pixel sizes out of
 * the Java object once, when it is constructed. Unlike the property-based models, these values are
 * plain readonly fields, so any later change on the Java side is not seen here.
 */
using UnityEngine;

namespace Models.Content.File.TexturedFile.Media.Image {
    public class SurroundImage : Image {
        public readonly int FullPanoWidthPixels;
        public readonly int FullPanoHeightPixels;

        public readonly int CroppedAreaLeftPixels;
        public readonly int CroppedAreaImageHeightPixels;
        public readonly int CroppedAreaImageWidthPixels;
        public readonly int CroppedAreaTopPixels;

        /// <summary>
        /// The parameterless constructor leaves all six fields at zero.
        /// </summary>
        public SurroundImage() {}
        public SurroundImage(AndroidJavaObject obj) : base(obj) {
            CroppedAreaLeftPixels = obj.Call<int>("getCroppedAreaLeftPixels");
            CroppedAreaImageHeightPixels = obj.Call<int>("getCroppedAreaImageHeightPixels");
            CroppedAreaImageWidthPixels = obj.Call<int>("getCroppedAreaImageWidthPixels");
            CroppedAreaTopPixels = obj.Call<int>("getCroppedAreaTopPixels");
            FullPanoHeightPixels = obj.Call<int>("getFullPanoHeightPixels");
            FullPanoWidthPixels = obj.Call<int>("getFullPanoWidthPixels");
        }

        /// <summary>
        /// Produces six "name : value" lines joined by "\n", each starting with a space; a left
        /// offset of 0 gives " CroppedAreaLeftPixels : 0" as the first line.
        /// </summary>
        public override string ToString() {
            return " CroppedAreaLeftPixels : " + CroppedAreaLeftPixels + 
                   "\n CroppedAreaImageHeightPixels : " + CroppedAreaImageHeightPixels +
                   "\n CroppedAreaImageWidthPixels : " + CroppedAreaImageWidthPixels +
                   "\n CroppedAreaTopPixels : " + CroppedAreaTopPixels +
                   "\n FullPanoHeightPixels : " + FullPanoHeightPixels +
                   "\n FullPanoWidthPixels : " + FullPanoWidthPixels;
        }
    }
}
