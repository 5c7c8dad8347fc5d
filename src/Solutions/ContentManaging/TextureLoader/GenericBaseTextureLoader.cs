/*
 * Loads textures by index through a coroutine that runs on the texture service, keeps them in a
 * pool and can copy each one into one slot of a grid atlas texture. Subclasses supply LoadTexture,
 * which fills TexturePool and reports success back to the service; Load only picks the size and
 * starts that coroutine. Init must come before Load, and CreateAtlas before AddThumbToAtlas,
 * because those calls set up the service, render textures and atlas that the later ones use. Local
 * images can also get a JPG thumbnail cached in a folder under application data, named after the
 * source path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using File = System.IO.File;

namespace Solutions.ContentManaging.TextureLoader
{
    public abstract class GenericBaseTextureLoader : ITextureLoader
    {
        private Vector2Int _thumbSize;
        private Vector2Int _gridSize;
        private Vector2Int _atlasSize;
        private Texture2D _atlasTexture;
        private RenderTexture _tempTexture;
        private RenderTexture _bigThumbTexture;
        private Rect _rect;
        private Rect _bigRect;
        /// <summary>
        /// Set by CreateAtlas and cleared by Destroy; subclasses read it to decide whether to scale
        /// and cache what they load.
        /// </summary>
        protected bool UseAtlas;
        
        /// <summary>
        /// Keyed by content index; a failed load stores null, and GetTexture throws
        /// KeyNotFoundException for an index that was never loaded.
        /// </summary>
        protected readonly Dictionary<int, Texture2D> TexturePool = new Dictionary<int, Texture2D>();        
        protected ITextureService TextureService;


        private readonly string _thumbnailsFolder;

        /// <summary>
        /// When set, index 0 gets a slot four thumbs wide and two thumbs tall, in both the
        /// requested size and the atlas copy.
        /// </summary>
        private readonly bool _bigThumb;
        
        protected abstract IEnumerator LoadTexture(string requesterId, int index, string path,
            Vector2Int textureSize);
        
        protected GenericBaseTextureLoader(bool bigThumb = false)
        {
            _bigThumb = bigThumb;
            _thumbnailsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "VRGallery");
        }

        public void Init(ITextureService textureService)
        {
            TextureService = textureService;
        }

        public void CreateAtlas(int viewSize, int poolSize, Vector2Int thumbSize, Vector2Int gridSize)
        {
            _thumbSize = thumbSize;
            _gridSize = gridSize;
            // For example, a 256x128 thumb in a 4x8 grid gives a 1024x1024 atlas.
            _atlasSize = new Vector2Int(thumbSize.x * gridSize.x, thumbSize.y * gridSize.y);
            _tempTexture = RenderTexture.GetTemporary(thumbSize.x, thumbSize.y);
            // Sized like _bigRect and like the size Load requests for index 0 in big-thumb mode,
            // so the whole large thumb fits.
            _bigThumbTexture = RenderTexture.GetTemporary(4 * thumbSize.x, 2 * thumbSize.y);
            _atlasTexture = new Texture2D(_atlasSize.x, _atlasSize.y, TextureFormat.RGB24, false)
                {wrapMode = TextureWrapMode.Clamp};
            _rect = new Rect(0, 0, thumbSize.x, thumbSize.y);
            _bigRect = new Rect(0, 0, 4 * thumbSize.x, 2 * thumbSize.y);
            UseAtlas = true;
        }

        public Texture GetAtlasTexture()
        {
            return _atlasTexture;
        }

        public Texture2D GetTexture(int index)
        {
            return TexturePool[index];
        }

        public void Destroy()
        {
            UseAtlas = false;
            // Hands both render textures back to Unity's temporary pool; CreateAtlas must run
            // again before more atlas copies.
            RenderTexture.ReleaseTemporary(_tempTexture);
            RenderTexture.ReleaseTemporary(_bigThumbTexture);
        }
        
        public void UpdateTextureSize(int index, int width, int height)
        {
           
        }

        /// <summary>
        /// Slashes, spaces and the drive's colon are stripped so the whole source path becomes one
        /// file name in the cache folder.
        /// </summary>
        protected string GetCachePath(string path)
        {
            // For example, "C:\Pics\My Cat.png" becomes "CPicsMy-Cat.png_gallery_cache.jpg" inside
            // the cache folder.
            return Path.Combine(_thumbnailsFolder,
                       path.Replace("/", string.Empty).Replace("\\", string.Empty).Replace(" ", "-")
                           .Replace(":", string.Empty)) +
                   "_gallery_cache.jpg";
        }

        /// <summary>
        /// The request's bytes decoded, or null when they are no image: WWW.texture would give a
        /// placeholder for a missing file or an error page. The request is disposed.
        /// </summary>
        protected static Texture2D LoadedImage(WWW request)
        {
            // The 2x2 size is only a start; LoadImage resizes the texture to the decoded image.
            var texture = new Texture2D(2, 2);
            if (!texture.LoadImage(request.bytes))
            {
                UnityEngine.Object.Destroy(texture);
                texture = null;
            }
            // Disposed on success and on failure, so callers must not touch the request
            // afterwards.
            request.Dispose();
            return texture;
        }

        private static IEnumerator CreateThumbnailOnFolder(string path, string thumbnailPath)
        {
            var request = new WWW("file:///" + path);
            yield return request;
            // A missing or unreadable file has no image to scale, so nothing is cached for it.
            var texTmp = LoadedImage(request);
            if (texTmp == null)
            {
                yield break;
            }
            // The shorter side is scaled to 320 pixels: a 1920x1080 image gets factor 320/1080,
            // about 0.296, and becomes 569x320.
            var minorSize = Mathf.Min(texTmp.width, texTmp.height);
            var factor = 320f / minorSize;
            TextureScale.Point(texTmp, Mathf.RoundToInt(texTmp.width * factor),
                Mathf.RoundToInt(texTmp.height * factor));
            // Encoding uses the texture on the calling thread; only the file write goes to the
            // thread pool, so this coroutine ends before the file is on disk.
            var finalBytes = texTmp.EncodeToJPG(100);
            UnityEngine.Object.Destroy(texTmp);
            ThreadPool.QueueUserWorkItem(args =>
            {
                File.WriteAllBytes(thumbnailPath, finalBytes);
            });
        }

        protected IEnumerator CacheThumb(string path)
        {
            if (!Directory.Exists(_thumbnailsFolder))
            {
                Directory.CreateDirectory(_thumbnailsFolder);
            }

            var thumbnailPath = GetCachePath(path);
            // A thumbnail is only built when no cached file exists yet for this source path.
            if (!File.Exists(thumbnailPath))
            {
                yield return CreateThumbnailOnFolder(path, thumbnailPath);
            }
        }

        public void AddThumbToAtlas(int index)
        {
            // Row wraps modulo the grid height, so indexes past the grid reuse slots from the top;
            // with a 4x8 grid, index 13 lands in row 3, column 1, which with 256x128 thumbs is
            // pixel (256, 384).
            var row = (index / _gridSize.x) % _gridSize.y;
            var column = index % _gridSize.x;
            var dst = new Vector2Int(column * _thumbSize.x, row * _thumbSize.y);
            var texture = GetTexture(index);
            // A failed load leaves null in the pool, and a texture already copied and destroyed
            // also compares equal to null, so it is skipped.
            if (texture == null)
            {
                return;
            }
            var rectToProcess = _rect;
            if (_bigThumb && index == 0)
            {
                // Blit scales the whole texture into the render texture, and ReadPixels reads from
                // RenderTexture.active, so the target must be made active before the copy.
                Graphics.Blit(texture, _bigThumbTexture, Vector2.one, Vector2.zero);
                RenderTexture.active = _bigThumbTexture;
                rectToProcess = _bigRect;
            }
            else
            {
                Graphics.Blit(texture, _tempTexture, Vector2.one, Vector2.zero);
                RenderTexture.active = _tempTexture;
            }
            _atlasTexture.ReadPixels(rectToProcess, dst.x, dst.y);
            // Apply uploads the changed atlas pixels to the GPU.
            _atlasTexture.Apply();
            // The pool entry keeps its key after the texture is destroyed.
            UnityEngine.Object.Destroy(texture);
        }

        public void Unload(int index)
        {
            // Destroys the texture but leaves its key in the pool.
            if (TexturePool.ContainsKey(index) && TexturePool[index] != null)
            {
                UnityEngine.Object.Destroy(TexturePool[index]);
            }
        }

        public void Load(string requesterId, TexturedFile content, Vector2Int textureSize)
        {
            if (_bigThumb && content.Index == 0)
            {
                // For example, a 256x128 request for index 0 becomes 1024x256.
                textureSize = new Vector2Int(4 * textureSize.x, 2 * textureSize.y);
            }

            ((MonoBehaviour)TextureService).StartCoroutine(LoadTexture(requesterId, content.Index,
                content.Data, textureSize));
        }
    }
}
