// Stands in for the common base of the texture plug-in's loaders (LocalLoader, CloudLoader):
//   create()                                  (static, on each loader) a new loader
//   setTextureLoadedCallback(go, method)      where load results go
//   initAtlas(viewSize, poolSize, columns, thumbW, thumbH) / getMapTextureId() / addBitmapToMap(index)
//                                             the grid's shared thumbnail texture
//   getTextureId(index) / unload(index) / destroy()
// A load is "decoded" by reading the file's header (MediaInfo: PNG/JPEG/GIF/BMP/WebP, or the MP4's
// video track for a video's thumbnail) and reported on the next frame as
//   "<providerId>|<index>|true|<width>|<height>"   (the picture's size, turned by its orientation)
//   "<providerId>|<index>|false||"                 (missing or corrupt file: the grid shows it as corrupted)
// Texture ids are handed out like GL texture names; Textures tells a test what each one holds.
using System.Collections.Generic;
using AndroidDevice.Internal;
using com.unity3d.player;

namespace com.quavilor.vrgallery.texture.load
{
    public sealed class LoadedTexture
    {
        public int TextureId;
        public string Source;
        public int Width, Height;
        public int FilterId;
        public bool InAtlas;
    }

    public abstract class TextureLoader
    {
        private static int _nextTextureId = 1;
        private static readonly Dictionary<int, LoadedTexture> _textures = new Dictionary<int, LoadedTexture>();

        /// <summary>What each texture id handed out so far holds (for tests).</summary>
        public static IReadOnlyDictionary<int, LoadedTexture> Textures
        {
            get { lock (_textures) return new Dictionary<int, LoadedTexture>(_textures); }
        }

        internal static int NewTextureId(LoadedTexture content)
        {
            lock (_textures)
            {
                int id = _nextTextureId++;
                if (content != null)
                {
                    content.TextureId = id;
                    _textures[id] = content;
                }
                return id;
            }
        }

        protected string GameObjectName;
        protected string TextureLoadedCallback;
        private readonly Dictionary<int, LoadedTexture> _byIndex = new Dictionary<int, LoadedTexture>();
        private readonly HashSet<int> _inAtlas = new HashSet<int>();
        private int _atlasTextureId;
        private bool _destroyed;

        public int AtlasColumns { get; private set; }
        public int AtlasThumbWidth { get; private set; }
        public int AtlasThumbHeight { get; private set; }

        public void setTextureLoadedCallback(string gameObject, string method)
        {
            GameObjectName = gameObject;
            TextureLoadedCallback = method;
        }

        public void initAtlas(int viewSize, int poolSize, int columns, int thumbWidth, int thumbHeight)
        {
            AtlasColumns = columns;
            AtlasThumbWidth = thumbWidth;
            AtlasThumbHeight = thumbHeight;
            _atlasTextureId = NewTextureId(new LoadedTexture { Source = "atlas", Width = columns * thumbWidth, Height = 0, InAtlas = true });
        }

        public int getMapTextureId() { return _atlasTextureId; }

        public void addBitmapToMap(int index)
        {
            LoadedTexture t;
            if (_byIndex.TryGetValue(index, out t)) { t.InAtlas = true; _inAtlas.Add(index); }
        }

        public int getTextureId(int index)
        {
            LoadedTexture t;
            return _byIndex.TryGetValue(index, out t) ? t.TextureId : 0;
        }

        public void unload(int index)
        {
            LoadedTexture t;
            if (!_byIndex.TryGetValue(index, out t)) return;
            _byIndex.Remove(index);
            _inAtlas.Remove(index);
            lock (_textures) _textures.Remove(t.TextureId);
        }

        public void destroy()
        {
            _destroyed = true;
            foreach (var index in new List<int>(_byIndex.Keys)) unload(index);
        }

        /// <summary>Indices currently loaded (for tests).</summary>
        public IReadOnlyCollection<int> LoadedIndices { get { return new List<int>(_byIndex.Keys); } }

        /// <summary>Records the result and reports it (main thread; background loads post here first).</summary>
        protected void Report(string providerId, int index, string source, MediaInfo info, int filterId, bool forViewer)
        {
            if (_destroyed) return;
            string message;
            if (info != null && info.Valid && info.Width > 0 && info.Height > 0)
            {
                bool turned = info.Orientation == 90 || info.Orientation == 270;
                int w = turned ? info.Height : info.Width, h = turned ? info.Width : info.Height;
                Store(index, new LoadedTexture { Source = source, Width = w, Height = h, FilterId = filterId });
                message = providerId + "|" + index + "|true|" + w + "|" + h;
                if (forViewer && filterId > 0)
                    DeviceLoop.Post(() => com.quavilor.vrgallery.mediaprovider.image.filter.ImageFilterProvider.OnFilteredPictureLoaded(source));
            }
            else
            {
                // The slot still gets its (empty) texture: the grid asks for it and shows the file as corrupt.
                Store(index, new LoadedTexture { Source = source, FilterId = filterId });
                message = providerId + "|" + index + "|false||";
            }
            if (!string.IsNullOrEmpty(GameObjectName) && !string.IsNullOrEmpty(TextureLoadedCallback))
                UnityPlayer.UnitySendMessage(GameObjectName, TextureLoadedCallback, message);
        }

        private void Store(int index, LoadedTexture tex)
        {
            NewTextureId(tex);
            lock (_byIndex)
            {
                LoadedTexture old;
                if (_byIndex.TryGetValue(index, out old)) lock (_textures) _textures.Remove(old.TextureId);
                _byIndex[index] = tex;
            }
        }

        /// <summary>Reads a local file (a path or file:// URL).</summary>
        protected static MediaInfo ReadLocal(string pathOrUri)
        {
            if (string.IsNullOrEmpty(pathOrUri)) return null;
            var path = pathOrUri.StartsWith("file://") ? new System.Uri(pathOrUri).LocalPath : pathOrUri;
            if (!System.IO.File.Exists(path)) return null;
            return MediaInfo.ReadFile(path);
        }

        protected static bool IsRemote(string s)
        {
            return s != null && (s.StartsWith("http://") || s.StartsWith("https://"));
        }
    }
}
