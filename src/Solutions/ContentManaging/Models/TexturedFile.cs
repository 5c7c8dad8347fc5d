/*
 * Adds image size, orientation and filter values to File, using the same cached Java getter
 * mechanism. Each property is keyed by its own getter name, so each one makes a separate Java call
 * on its first read.
 */
using UnityEngine;

namespace Solutions.ContentManaging.Models
{
    public class TexturedFile : File
    {
        public TexturedFile()
        {
        }


        /// <summary>
        /// The Java object is passed up to Content, and every getter here calls methods on it.
        /// </summary>
        public TexturedFile(AndroidJavaObject ajo) : base(ajo)
        {
        }


        public int Height
        {
            get
            {
                return GetAndroidMethod<int>("getHeight");
            }
            set { SetAndroidMethod("getHeight", ref value); }
        }


        public int Width
        {
            get
            {
                return GetAndroidMethod<int>("getWidth");
            }
            set { SetAndroidMethod("getWidth", ref value); }
        }


        public int Orientation
        {
            get
            {
                return GetAndroidMethod<int>("getOrientation");
            }
            set { SetAndroidMethod("getOrientation", ref value); }
        }


        public int FilterId
        {
            get
            {
                return GetAndroidMethod<int>("getFilterId");
            }
            set { SetAndroidMethod("getFilterId", ref value); }
        }
    }
}
