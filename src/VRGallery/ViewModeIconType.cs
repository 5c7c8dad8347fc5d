/*
 * Defines two implicitly numbered enum values: Image is 0, Video is 1.
 */
using UnityEngine;

namespace VRGallery
{
    public enum ViewModeIconType
    {
        Image,
        Video
    }
}
