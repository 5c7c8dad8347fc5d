/*
 * Wraps a native Android list object and turns its entries into Content models through
 * GalleryContentFactory, keeping a per-index cache of those models. Load fills the cache, and
 * Unload destroys and evicts one entry. Get builds a fresh, uncached model on every call. Destroy
 * tears down every cached model and then the native object, so it must be the last call made on
 * the list.
 */
using System.Collections.Generic;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

namespace Platforms.Android
{
    public class AndroidContentList : IPlatformContentList
    {
        private AndroidJavaObject _androidJavaObject;
        /// <summary>
        /// Cache of the models built by Load, keyed by list index; an entry stays until Unload or
        /// Destroy destroys it.
        /// </summary>
        private readonly Dictionary<int, Content> _dictionary;

        public AndroidContentList(AndroidJavaObject androidJavaObject)
        {
            _androidJavaObject = androidJavaObject;
            _dictionary = new Dictionary<int, Content>();
        }

        /// <summary>
        /// Returns the cached model when there is one. Otherwise it fetches the native item with
        /// get, builds a model, stamps its Index and caches it, so repeated loads of one index
        /// share a single instance.
        /// </summary>
        public Content Load(int index)
        {
            if (_dictionary.ContainsKey(index))
            {
                return _dictionary[index];
            }

            var item = _androidJavaObject.Call<AndroidJavaObject>("get", index);
            _dictionary[index] = GalleryContentFactory.CreateContent(item);
            _dictionary[index].Index = index;
            return _dictionary[index];
        }

        public void Unload(int index)
        {
            if (!_dictionary.ContainsKey(index))
            {
                return;
            }

            // The model is destroyed before it leaves the cache, so an unloaded index never leaves
            // a live model behind.
            _dictionary[index].Destroy();
            _dictionary.Remove(index);
        }

        /// <summary>
        /// Unlike Load, this builds a new model on every call and neither caches it nor sets its
        /// Index, so the caller owns the result.
        /// </summary>
        public Content Get(int index)
        {
            var item = _androidJavaObject.Call<AndroidJavaObject>("get", index);
            return GalleryContentFactory.CreateContent(item);
        }

        public int GetSize()
        {
            return _androidJavaObject.Call<int>("getSize");
        }

        public int GetContentSize()
        {
            return _androidJavaObject.Call<int>("getContentSize");
        }

        /// <summary>
        /// Destroys the cached models before the native list. A second call finds an empty cache
        /// and a null handle, so it skips both steps.
        /// </summary>
        public void Destroy()
        {
            foreach (var pair in _dictionary)
            {
                pair.Value.Destroy();
            }

            if (_dictionary != null)
            {
                _dictionary.Clear();
            }

            if (_androidJavaObject != null)
            {
                _androidJavaObject.Call("destroy");
                _androidJavaObject.Dispose();
                _androidJavaObject = null;
            }
        }

        /// <summary>
        /// Marks a cached File as corrupted when its texture failed and leaves other content types
        /// alone. The index must already be loaded, because the dictionary indexer throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        public void AddCorruptedInfo(int index, bool textureSucceed)
        {
            if (_dictionary[index] is File)
            {
                ((File) _dictionary[index]).IsCorrupted = !textureSucceed;
            }
        }
    }
}
