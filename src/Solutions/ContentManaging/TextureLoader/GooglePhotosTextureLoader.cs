/*
 * Loads images from a remote URL with the requested width and height appended, stores the result
 * in the pool and tells the service whether loading worked.
 */
using System.Collections;
using System.Text;
using UnityEngine;

namespace Solutions.ContentManaging.TextureLoader
{
    public class GooglePhotosTextureLoader : GenericBaseTextureLoader
    {
        /// <summary>
        /// Shared by all calls; each coroutine builds its URL before its first yield, so two loads
        /// never interleave inside the builder.
        /// </summary>
        private readonly StringBuilder _stringBuilder = new StringBuilder();

        public GooglePhotosTextureLoader() : base(false)
        {
        }

        protected override IEnumerator LoadTexture(string requesterId, int index, string path,
            Vector2Int textureSize)
        {
            _stringBuilder.Remove(0, _stringBuilder.Length);
            _stringBuilder.Append(path);
            // For example, path "P" with size 512x256 becomes "P=w512-h256-c".
            _stringBuilder.Append("=w");
            _stringBuilder.Append(textureSize.x);
            _stringBuilder.Append("-h");
            _stringBuilder.Append(textureSize.y);
            _stringBuilder.Append("-c");
            path = _stringBuilder.ToString();

            var request = new WWW(path);
            yield return request;
            // A file or answer that is no image fails to load, as a missing one does.
            var texture = LoadedImage(request);
            // Unlike the local loader, nothing is scaled or cached here, even when an atlas is in
            // use.
            TexturePool[index] = texture;
            TextureService.OnTextureLoaded(requesterId, index, texture != null);
        }
    }
}
