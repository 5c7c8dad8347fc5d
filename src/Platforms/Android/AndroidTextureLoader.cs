/*
 * Base for loaders that drive a native Java texture loader, whose class the subclass names through
 * getClassName, and expose its GPU textures to Unity as external textures. Init creates the native
 * object and must run before any other call. SetCallbackNames passes a game object name and a
 * callback name to the native setTextureLoadedCallback. Load picks a target size per file and
 * records it in a per-index size table; GetTexture later reads that table to size the external
 * texture, and UpdateTextureSize can correct it. CreateAtlas switches to atlas mode, where
 * thumbnails are packed into one shared texture that GetAtlasTexture returns.
 */
using System;
using System.Collections.Generic;
using Solutions.ContentManaging.Interfaces;
using Solutions.ContentManaging.Models;
using UnityEngine;
using VRGallery;

using Content = Solutions.ContentManaging.Models.Content;
using Texture = UnityEngine.Texture;

namespace Platforms.Android
{
    public abstract class AndroidTextureLoader : IAndroidTextureLoader
    {
        protected AndroidJavaObject _javaObject;
        /// <summary>
        /// Requested size for each file index, as recorded by Load or UpdateTextureSize.
        /// </summary>
        protected Dictionary<int, Vector2Int> _dictionary;
        /// <summary>
        /// Pixel size of the whole atlas, set by CreateAtlas as thumb size times grid size.
        /// </summary>
        protected Vector2Int _atlasSize;
        protected string _gameObjectName;
        protected string _textureLoaded;
        protected bool _useAtlas;
        protected bool _bigThumb;
        protected abstract string getClassName();
        /// <summary>
        /// Used by Load when the size it reaches is exactly 0x0.
        /// </summary>
        private readonly Vector2Int _defaultTextureSize = new Vector2Int(1920, 1080);
        private readonly Vector2Int _defaultPanoramicTexture = new Vector2Int(2000, 2000);

        public AndroidTextureLoader()
        {
            _dictionary = new Dictionary<int, Vector2Int>();
        }

        /// <summary>
        /// Creates the native loader through the static create method of the class named by
        /// getClassName; the using block disposes the temporary class handle.
        /// </summary>
        public void Init(ITextureService textureService)
        {
            using (var javaClass = new AndroidJavaClass(getClassName()))
            {
                _javaObject = javaClass.CallStatic<AndroidJavaObject>("create");
            }
        }

        public void SetCallbackNames(string gameObject, string textureLoaded)
        {
            _gameObjectName = gameObject;
            _textureLoaded = textureLoaded;
            _javaObject.Call("setTextureLoadedCallback", _gameObjectName, _textureLoaded);
        }

        public void Unload(int index)
        {
            _javaObject.Call("unload", index);
        }

        /// <summary>
        /// Outside atlas mode the caller's textureSize is replaced. Unknown dimensions (-1) are
        /// forwarded as -1x-1; otherwise the file is scaled so its longer side becomes 2000, for
        /// example 4000x3000 gives coef 0.5 and 2000x1500.
        /// </summary>
        public virtual void Load(string providerId, TexturedFile file, Vector2Int textureSize)
        {
            if (!_useAtlas)
            {
                if (file.Width == -1 || file.Height == -1)
                {
                    textureSize = new Vector2Int(-1,-1);
                }
                else
                {
                    var limitedTextureSize = CalculateLimitedTextureSize(file.Width, file.Height);
                    textureSize = new Vector2Int((int) limitedTextureSize.x, (int) limitedTextureSize.y);
                }
            }

            // With big thumbs the first file gets four times the width and twice the height, so
            // 256x256 becomes 1024x512.
            if (_bigThumb && file.Index == 0)
            {
                textureSize = new Vector2Int(4 * textureSize.x, 2 * textureSize.y);
            }

            // This runs after the big-thumb step, so a 0x0 size stays zero there and still gets
            // the 1920x1080 default here.
            if (textureSize == Vector2Int.zero)
            {
                textureSize = _defaultTextureSize;
            }

            // Recorded before the native call so that GetTexture can size the external texture for
            // this index.
            _dictionary[file.Index] = textureSize;


            // Only Media items supply ThumdData; any other file passes null in that slot.
            Media m = file as Media;
            _javaObject.Call("load", providerId, file.Index, file.Data,
                m != null ? m.ThumdData : null, textureSize.x, textureSize.y,
                file.FilterId, file.Orientation, _useAtlas, file.MimeType, file.Id.ToString());
        }

        /// <summary>
        /// Atlas size is grid cells times thumb size, so 256x256 thumbs in a 4x3 grid give
        /// 1024x768. Setting _useAtlas makes later Load calls keep the caller's size.
        /// </summary>
        public void CreateAtlas(int viewSize, int poolSize, Vector2Int thumbSize, Vector2Int gridSize)
        {
            _atlasSize = new Vector2Int(thumbSize.x * gridSize.x, thumbSize.y * gridSize.y);
            _javaObject.Call("initAtlas", viewSize, poolSize, gridSize.x, thumbSize.x, thumbSize.y);
            _useAtlas = true;
        }

        public Texture GetAtlasTexture()
        {
            // The native side returns a texture id, which CreateExternalTexture wraps as a Unity
            // texture at the atlas size.
            var surfaceId = new IntPtr(_javaObject.Call<int>("getMapTextureId"));

            var texture = Texture2D.CreateExternalTexture(_atlasSize.x, _atlasSize.y, TextureFormat.RGBA32,
                false, false, surfaceId);

            texture.wrapMode = TextureWrapMode.Clamp;

            return texture;
        }

        public Texture2D GetTexture(int index)
        {
            var surfaceId = new IntPtr(_javaObject.Call<int>("getTextureId", index));

            Vector2Int size;
            // An index that was never loaded yields a 0x0 external texture rather than an error.
            if (!_dictionary.TryGetValue(index, out size))
            {
                size = new Vector2Int(0, 0);
            }

            var texture = Texture2D.CreateExternalTexture(size.x, size.y, TextureFormat.ARGB32,
                false, false, surfaceId);

            texture.wrapMode = TextureWrapMode.Clamp;

            return texture;
        }

        /// <summary>
        /// Resets atlas mode and the size table even when the native object is already gone; a
        /// repeated call returns at the null check.
        /// </summary>
        public void Destroy()
        {
            _useAtlas = false;
            _dictionary.Clear();

            if (_javaObject == null)
            {
                return;
            }

            _javaObject.Call("destroy");
            _javaObject.Dispose();
            _javaObject = null;
        }

        /// <summary>
        /// Only indices that Load already recorded are updated; unknown indices are ignored.
        /// </summary>
        public void UpdateTextureSize(int index, int width, int height)
        {
            Vector2Int size;
            if (!_dictionary.TryGetValue(index, out size))
            {
                return;
            }

            size.x = width;
            size.y = height;

            _dictionary[index] = size;
        }

        public void AddThumbToAtlas(int index)
        {
            _javaObject.Call("addBitmapToMap", index);
        }

        /// <summary>
        /// Scales both sides so the longer one is exactly 2000, which enlarges small images too:
        /// 500x250 gives coef 4 and 2000x1000.
        /// </summary>
        private static Vector2 CalculateLimitedTextureSize(int width, int height)
        {
            float maxSide = Mathf.Max(width, height);

            float coef = 2000 / maxSide;

            return new Vector2(width * coef, height * coef);
        }
    }
}
