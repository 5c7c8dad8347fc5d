/*
 * Texture loader bound to the native LocalLoader class that keeps the base Load sizing; the
 * bigThumb flag turns on the enlarged first thumbnail in that Load.
 */
using System.Collections.Generic;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.Android
{
    public class LocalTextureLoader : AndroidTextureLoader
    {
        public LocalTextureLoader(bool bigThumb = false)
        {
            _dictionary = new Dictionary<int, Vector2Int>();
            _bigThumb = bigThumb;
        }

        protected override string getClassName()
        {
            return "com.quavilor.vrgallery.texture.load.LocalLoader";
        }
    }
}
