/*
 * Loads local image files, reading the cached thumbnail instead when one exists, scales them when
 * an atlas is in use, stores the result in the pool and tells the service whether loading worked.
 */
using System.Collections;
using System.IO;
using UnityEngine;

namespace Solutions.ContentManaging.TextureLoader
{
    public class GenericLocalTextureLoader : GenericBaseTextureLoader
    {
        public GenericLocalTextureLoader(bool bigThumb) : base(bigThumb)
        {
        }

        protected override IEnumerator LoadTexture(string requesterId, int index, string path,
            Vector2Int textureSize)
        {
            var cachePath = GetCachePath(path);
            // A cached thumbnail, once written, is read instead of the original file.
            if (File.Exists(cachePath))
            {
                path = cachePath;
            }

            WWW request = new WWW("file:///" + path);
            yield return request;
            // A file or answer that is no image fails to load, as a missing one does.
            var texture = LoadedImage(request);
            if (UseAtlas && texture != null)
            {
                // Scaling to the requested size happens before caching; CacheThumb reads the file
                // from disk again, so the cache is not built from this scaled texture.
                TextureScale.Point(texture, textureSize.x, textureSize.y);
                yield return CacheThumb(path);
            }

            TexturePool[index] = texture;
            TextureService.OnTextureLoaded(requesterId, index, texture != null);
        }
    }
}
