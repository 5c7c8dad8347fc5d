// Stand-in for the Unity engine's textures (UnityEngine.CoreModule / ImageConversionModule): Texture,
// Texture2D, RenderTexture, CustomRenderTexture, Sprite, the texture enums, Graphics.Blit and
// GL.IssuePluginEvent.
//
// There is no GPU. A texture is a size plus, once something writes it, a CPU copy of its pixels (RGBA,
// 8 bits a channel, rows bottom-up as in Unity). LoadImage decodes PNG and baseline JPEG; Blit samples
// (bilinear) from one pixel buffer into a render texture's; ReadPixels copies from RenderTexture.active;
// EncodeToJPG writes a real JPEG. Textures that only stand for a native (external) texture have no pixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12,
        RGBA4444 = 13, BGRA32 = 14, RHalf = 15, RGHalf = 16, RGBAHalf = 17, RFloat = 18, RGFloat = 19, RGBAFloat = 20,
        ETC_RGB4 = 34, ETC2_RGBA8 = 47, ASTC_4x4 = 48,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0, Depth = 1, ARGBHalf = 2, Shadowmap = 3, RGB565 = 4, ARGB4444 = 5, ARGB1555 = 6, Default = 7,
        ARGB2101010 = 8, DefaultHDR = 9, ARGBFloat = 11, RGFloat = 12, RGHalf = 13, RFloat = 14, RHalf = 15, R8 = 16,
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }

    /// <summary>Base class of all textures.</summary>
    public class Texture : Object
    {
        private static long _nextNativeId = 0x7E000000;

        private int _width, _height;
        internal byte[] m_Pixels;          // RGBA32, bottom row first; null = never written (black)
        private IntPtr _nativePtr;

        protected Texture() { }

        public virtual int width { get { return _width; } set { SetSize(value, _height); } }
        public virtual int height { get { return _height; } set { SetSize(_width, value); } }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
        public int anisoLevel { get; set; } = 1;
        public float mipMapBias { get; set; }

        internal void SetSize(int w, int h)
        {
            if (w < 0 || h < 0) throw new ArgumentException("Texture size must not be negative: " + w + "x" + h);
            if (w != _width || h != _height) m_Pixels = null;
            _width = w;
            _height = h;
        }

        /// <summary>The "GPU" handle of this texture: a unique number, or the external handle it wraps.</summary>
        public IntPtr GetNativeTexturePtr()
        {
            if (_nativePtr == IntPtr.Zero)
                _nativePtr = new IntPtr(System.Threading.Interlocked.Add(ref _nextNativeId, 4));
            return _nativePtr;
        }

        internal void SetNativePtr(IntPtr ptr) { _nativePtr = ptr; }

        internal byte[] PixelsForWrite()
        {
            if (m_Pixels == null) m_Pixels = new byte[checked(_width * _height * 4)];
            return m_Pixels;
        }

        // Bilinear sample at uv (0..1, origin bottom-left), honouring wrapMode. Black if never written.
        internal void Sample(float u, float v, bool bilinear, byte[] dst, int di)
        {
            var px = m_Pixels;
            if (px == null || _width == 0 || _height == 0)
            {
                dst[di] = dst[di + 1] = dst[di + 2] = 0; dst[di + 3] = 255;
                return;
            }
            float x = u * _width - 0.5f, y = v * _height - 0.5f;
            if (!bilinear)
            {
                int ix = Wrap((int)Math.Floor(x + 0.5f), _width), iy = Wrap((int)Math.Floor(y + 0.5f), _height);
                Buffer.BlockCopy(px, (iy * _width + ix) * 4, dst, di, 4);
                return;
            }
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            int ax = Wrap(x0, _width), bx = Wrap(x0 + 1, _width), ay = Wrap(y0, _height), by = Wrap(y0 + 1, _height);
            for (int c = 0; c < 4; c++)
            {
                float top = px[(ay * _width + ax) * 4 + c] * (1 - fx) + px[(ay * _width + bx) * 4 + c] * fx;
                float bot = px[(by * _width + ax) * 4 + c] * (1 - fx) + px[(by * _width + bx) * 4 + c] * fx;
                dst[di + c] = (byte)Math.Clamp((int)(top * (1 - fy) + bot * fy + 0.5f), 0, 255);
            }
        }

        private int Wrap(int i, int n)
        {
            switch (wrapMode)
            {
                case TextureWrapMode.Repeat:
                    i %= n; return i < 0 ? i + n : i;
                case TextureWrapMode.Mirror:
                {
                    int p = 2 * n; i %= p; if (i < 0) i += p;
                    return i < n ? i : p - 1 - i;
                }
                default:
                    return i < 0 ? 0 : i >= n ? n - 1 : i;
            }
        }
    }

    /// <summary>A 2D texture.</summary>
    public class Texture2D : Texture
    {
        private static Texture2D _black;

        public TextureFormat format { get; private set; }
        public bool isReadable { get; private set; } = true;
        internal bool m_IsExternal;
        internal int m_MipCount = 1;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
            : this(width, height, textureFormat, mipChain, false) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
            : this(width, height, textureFormat, mipChain, linear, false) { }

        private Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear, bool external)
        {
            // An external texture only describes a native one, so any size (0x0 included) is taken as given.
            if (!external && (width <= 0 || height <= 0))
                throw new ArgumentException("Texture2D size must be positive: " + width + "x" + height);
            SetSize(width, height);
            format = textureFormat;
            m_MipCount = mipChain && width > 0 && height > 0 ? 1 + (int)Math.Floor(Math.Log(Math.Max(width, height), 2)) : 1;
        }

        public int mipmapCount { get { return m_MipCount; } }

        /// <summary>The shared built-in 4x4 black texture (the same instance every time, as in Unity).</summary>
        public static Texture2D blackTexture
        {
            get
            {
                if (ReferenceEquals(_black, null) || _black == null)
                {
                    _black = new Texture2D(4, 4, TextureFormat.RGBA32, false) { name = "UnityBlack" };
                    Fill(_black.PixelsForWrite(), 0, 0, 0, 255);
                }
                return _black;
            }
        }

        /// <summary>A texture object for a texture created elsewhere (a native plug-in's GL texture id).</summary>
        public static Texture2D CreateExternalTexture(int width, int height, TextureFormat format, bool mipChain, bool linear, IntPtr nativeTex)
        {
            if (nativeTex == IntPtr.Zero) throw new ArgumentException("nativeTex can not be null");
            var t = new Texture2D(width, height, format, mipChain, linear, true) { m_IsExternal = true, isReadable = false };
            t.SetNativePtr(nativeTex);
            return t;
        }

        /// <summary>Points this texture at another native texture.</summary>
        public void UpdateExternalTexture(IntPtr nativeTex)
        {
            SetNativePtr(nativeTex);
        }

        /// <summary>
        /// Replaces size and contents with a decoded PNG or JPEG. Returns false (and leaves an 8x8
        /// placeholder, as Unity does) when the bytes are not an image it can read.
        /// </summary>
        public bool LoadImage(byte[] data) { return LoadImage(data, false); }

        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            int w, h;
            byte[] rgba;
            bool ok = ImageCodec.TryDecode(data, out w, out h, out rgba);
            if (!ok)
            {
                SetSize(8, 8);
                Fill(PixelsForWrite(), 255, 0, 255, 255);
                return false;
            }
            SetSize(w, h);
            if (rgba != null) m_Pixels = rgba;
            else Fill(PixelsForWrite(), 128, 128, 128, 255); // size known, pixels not decodable (e.g. progressive JPEG)
            format = ImageCodec.IsPng(data) ? TextureFormat.RGBA32 : TextureFormat.RGB24;
            isReadable = !markNonReadable;
            return true;
        }

        /// <summary>Uploads pending pixel changes (nothing to do without a GPU).</summary>
        public void Apply() { Apply(true, false); }
        public void Apply(bool updateMipmaps) { Apply(updateMipmaps, false); }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
            if (makeNoLongerReadable) isReadable = false;
        }

        /// <summary>Changes the size; the contents become undefined (here: black), as in Unity.</summary>
        public bool Resize(int width, int height)
        {
            if (m_IsExternal) return false;
            SetSize(width, height);
            return true;
        }

        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
        {
            if (!Resize(width, height)) return false;
            this.format = format;
            return true;
        }

        /// <summary>Copies a rectangle of RenderTexture.active (black if none) into this texture at (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY) { ReadPixels(source, destX, destY, true); }

        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            var src = RenderTexture.active;
            int sx = (int)source.x, sy = (int)source.y, sw = (int)source.width, sh = (int)source.height;
            int srcW = src != null ? src.width : Screen.width, srcH = src != null ? src.height : Screen.height;
            if (sx < 0 || sy < 0 || sx + sw > srcW || sy + sh > srcH)
            {
                Debug.LogError("Trying to read pixel out of bounds");
                sw = Math.Min(sw, srcW - Math.Max(sx, 0));
                sh = Math.Min(sh, srcH - Math.Max(sy, 0));
                sx = Math.Max(sx, 0); sy = Math.Max(sy, 0);
            }
            var dst = PixelsForWrite();
            var sp = src != null ? src.m_Pixels : null;
            for (int row = 0; row < sh; row++)
            {
                int ty = destY + row;
                if (ty < 0 || ty >= height) continue;
                for (int col = 0; col < sw; col++)
                {
                    int tx = destX + col;
                    if (tx < 0 || tx >= width) continue;
                    int di = (ty * width + tx) * 4;
                    if (sp == null) { dst[di] = dst[di + 1] = dst[di + 2] = 0; dst[di + 3] = 255; }
                    else Buffer.BlockCopy(sp, ((sy + row) * srcW + sx + col) * 4, dst, di, 4);
                }
            }
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, width - 1); y = Math.Clamp(y, 0, height - 1);
            var px = m_Pixels;
            if (px == null) return new Color(0f, 0f, 0f, 1f);
            int i = (y * width + x) * 4;
            return new Color(px[i] / 255f, px[i + 1] / 255f, px[i + 2] / 255f, px[i + 3] / 255f);
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            Store(PixelsForWrite(), (y * width + x) * 4, color);
        }

        public Color[] GetPixels()
        {
            RequireReadable();
            var res = new Color[width * height];
            var px = m_Pixels;
            for (int k = 0; k < res.Length; k++)
                res[k] = px == null ? new Color(0f, 0f, 0f, 1f)
                    : new Color(px[k * 4] / 255f, px[k * 4 + 1] / 255f, px[k * 4 + 2] / 255f, px[k * 4 + 3] / 255f);
            return res;
        }

        public void SetPixels(Color[] colors)
        {
            RequireReadable();
            if (colors == null) throw new ArgumentNullException(nameof(colors));
            if (colors.Length < width * height)
                throw new ArgumentException("Array size must be at least width*height (" + width * height + "), got " + colors.Length);
            var px = PixelsForWrite();
            for (int k = 0; k < width * height; k++) Store(px, k * 4, colors[k]);
        }

        /// <summary>Encodes the pixels as a baseline JPEG (quality 1..100, default 75).</summary>
        public byte[] EncodeToJPG() { return EncodeToJPG(75); }

        public byte[] EncodeToJPG(int quality)
        {
            RequireReadable();
            var px = m_Pixels ?? new byte[width * height * 4];
            return ImageCodec.EncodeJpeg(px, width, height, Math.Clamp(quality, 1, 100));
        }

        private void RequireReadable()
        {
            if (!isReadable)
                throw new UnityException("Texture '" + name + "' is not readable, the texture memory can not be accessed from scripts.");
        }

        private static void Store(byte[] px, int i, Color c)
        {
            px[i] = ToByte(c.r); px[i + 1] = ToByte(c.g); px[i + 2] = ToByte(c.b); px[i + 3] = ToByte(c.a);
        }

        private static byte ToByte(float f) { return (byte)Math.Clamp((int)Math.Round(f * 255f), 0, 255); }

        internal static void Fill(byte[] px, byte r, byte g, byte b, byte a)
        {
            for (int i = 0; i < px.Length; i += 4) { px[i] = r; px[i + 1] = g; px[i + 2] = b; px[i + 3] = a; }
        }
    }

    /// <summary>A texture that can be rendered into (here: Graphics.Blit's target).</summary>
    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> Pool = new List<RenderTexture>();
        private static RenderTexture _active;
        private bool _created;
        internal bool m_Temporary;

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            if (width <= 0 || height <= 0) throw new ArgumentException("RenderTexture size must be positive: " + width + "x" + height);
            SetSize(width, height);
            this.depth = depth;
            this.format = format;
        }

        /// <summary>The render target that ReadPixels reads from; null means the screen.</summary>
        public static RenderTexture active
        {
            get { return _active; }
            set { _active = value; if (!ReferenceEquals(value, null)) value._created = true; }
        }

        public bool Create() { _created = true; return true; }
        public bool IsCreated() { return _created; }

        public void Release()
        {
            _created = false;
            m_Pixels = null;
        }

        /// <summary>A pooled render texture; give it back with ReleaseTemporary.</summary>
        public static RenderTexture GetTemporary(int width, int height) { return GetTemporary(width, height, 0, RenderTextureFormat.Default); }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return GetTemporary(width, height, depthBuffer, RenderTextureFormat.Default); }

        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            lock (Pool)
            {
                for (int k = 0; k < Pool.Count; k++)
                {
                    var rt = Pool[k];
                    if (rt == null) { Pool.RemoveAt(k--); continue; }
                    if (rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format)
                    {
                        Pool.RemoveAt(k);
                        return rt;
                    }
                }
            }
            var res = new RenderTexture(width, height, depthBuffer, format) { m_Temporary = true, name = "TempBuffer " + width + "x" + height };
            res.Create();
            return res;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (ReferenceEquals(temp, null)) return;
            if (!temp.m_Temporary)
            {
                Debug.LogError("Attempting to release RenderTexture that was not gotten as a temp buffer");
                return;
            }
            lock (Pool)
            {
                if (!Pool.Contains(temp)) Pool.Add(temp);
            }
        }
    }

    /// <summary>A render texture updated by a shader; here it behaves as a plain RenderTexture.</summary>
    public class CustomRenderTexture : RenderTexture
    {
        public CustomRenderTexture(int width, int height) : base(width, height, 0, RenderTextureFormat.Default) { }
        public CustomRenderTexture(int width, int height, RenderTextureFormat format) : base(width, height, 0, format) { }

        public Material material { get; set; }
        public Material initializationMaterial { get; set; }
    }

    /// <summary>A 2D image cut out of a texture.</summary>
    public sealed class Sprite : Object
    {
        private Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (ReferenceEquals(texture, null) || texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height +
                                            ") from a " + texture.width + "x" + texture.height + " texture.");
            return new Sprite
            {
                texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture.name,
            };
        }

        /// <summary>The bounding size in world units.</summary>
        public Vector2 size { get { return new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit); } }
    }

    /// <summary>Raw graphics calls: only Blit is used.</summary>
    public static class Graphics
    {
        /// <summary>Copies source into dest, scaled to dest's size (dest null = the screen: nothing kept).</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            Blit(source, dest, new Vector2(1f, 1f), new Vector2(0f, 0f));
        }

        /// <summary>Copies with texture coordinates uv*scale+offset, bilinear unless the source is Point-filtered.</summary>
        public static void Blit(Texture source, RenderTexture dest, Vector2 scale, Vector2 offset)
        {
            if (ReferenceEquals(dest, null))
                return; // to the screen: nothing to keep
            if (ReferenceEquals(source, null) || source == null || source.m_Pixels == null)
            {
                // Nothing readable on the CPU (never written or a native texture): the target ends up black.
                Texture2D.Fill(dest.PixelsForWrite(), 0, 0, 0, 255);
                return;
            }
            var dst = dest.PixelsForWrite();
            int w = dest.width, h = dest.height;
            bool bilinear = source.filterMode != FilterMode.Point;
            for (int y = 0; y < h; y++)
            {
                float v = (y + 0.5f) / h * scale.y + offset.y;
                for (int x = 0; x < w; x++)
                {
                    float u = (x + 0.5f) / w * scale.x + offset.x;
                    source.Sample(u, v, bilinear, dst, (y * w + x) * 4);
                }
            }
            dest.Create();
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            // No shaders: the material's effect is not applied.
            Blit(source, dest);
        }
    }

    /// <summary>Low-level graphics: native plug-in render events.</summary>
    public static class GL
    {
        /// <summary>Would run a native plug-in's render callback on the render thread; there is none here.</summary>
        public static void IssuePluginEvent(int eventID) { }

        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
    }
}
