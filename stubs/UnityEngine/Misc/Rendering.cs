// Stand-in for the Unity engine's rendering objects (UnityEngine.CoreModule): Material, Shader, Mesh,
// MeshFilter, Renderer, MeshRenderer, SpriteRenderer and ColorUtility.
//
// Nothing is drawn. Material and Shader keep every property set on them in dictionaries, so a host can
// read back what the app set (Material.GetFloat("_Brightness"), Shader.GetGlobalFloat("_EyeValue")...).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader: a name and a render queue. Global properties live here.</summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> ByName = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, float> GlobalFloats = new Dictionary<string, float>();
        private static readonly Dictionary<string, Color> GlobalColors = new Dictionary<string, Color>();
        private static readonly Dictionary<string, Texture> GlobalTextures = new Dictionary<string, Texture>();

        private Shader() { }

        /// <summary>The queue materials use unless they set their own (2000 = Geometry).</summary>
        public int renderQueue { get; set; } = 2000;

        /// <summary>The shader with this name (one object per name).</summary>
        public static Shader Find(string name)
        {
            // Any non-empty name yields a shader here, created on the first lookup and then reused
            // for that name, whereas Unity returns null for a shader it cannot find.
            if (string.IsNullOrEmpty(name)) return null;
            lock (ByName)
            {
                Shader s;
                if (!ByName.TryGetValue(name, out s) || s == null)
                {
                    s = new Shader { name = name };
                    // The queue is guessed from the name: 3000 for a name containing Transparent
                    // or starting with UI/, else 2000. The setter also lets callers change it.
                    // Unity reads the queue from the shader's own Queue tag, and its
                    // Shader.renderQueue cannot be assigned.
                    if (name.IndexOf("Transparent", StringComparison.OrdinalIgnoreCase) >= 0 || name.StartsWith("UI/", StringComparison.Ordinal))
                        s.renderQueue = 3000;
                    ByName[name] = s;
                }
                return s;
            }
        }

        public static void SetGlobalFloat(string name, float value) { lock (GlobalFloats) GlobalFloats[name] = value; }
        public static float GetGlobalFloat(string name) { lock (GlobalFloats) { float v; return GlobalFloats.TryGetValue(name, out v) ? v : 0f; } }
        public static void SetGlobalInt(string name, int value) { SetGlobalFloat(name, value); }
        public static int GetGlobalInt(string name) { return (int)GetGlobalFloat(name); }
        public static void SetGlobalColor(string name, Color value) { lock (GlobalColors) GlobalColors[name] = value; }
        public static Color GetGlobalColor(string name) { lock (GlobalColors) { Color v; return GlobalColors.TryGetValue(name, out v) ? v : new Color(0f, 0f, 0f, 0f); } }
        public static void SetGlobalTexture(string name, Texture value) { lock (GlobalTextures) GlobalTextures[name] = value; }
        public static Texture GetGlobalTexture(string name) { lock (GlobalTextures) { Texture v; return GlobalTextures.TryGetValue(name, out v) ? v : null; } }
    }

    /// <summary>A material: a shader plus named properties.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
        private int _renderQueue = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        /// <summary>A copy of another material, properties included.</summary>
        public Material(Material source)
        {
            if (ReferenceEquals(source, null)) throw new ArgumentNullException(nameof(source));
            CopyFrom(source);
            name = source.name;
        }

        public Shader shader { get; set; }

        /// <summary>The "_Color" property (white if never set).</summary>
        public Color color
        {
            get { return HasColor("_Color") ? GetColor("_Color") : new Color(1f, 1f, 1f, 1f); }
            set { SetColor("_Color", value); }
        }

        /// <summary>The "_MainTex" property.</summary>
        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>The material's queue; when never set it is the shader's.</summary>
        public int renderQueue
        {
            get { return _renderQueue >= 0 ? _renderQueue : (shader != null ? shader.renderQueue : 2000); }
            set { _renderQueue = value; }
        }

        public void SetFloat(string name, float value) { _floats[name] = value; }
        /// <summary>
        /// A property never set on this material reads 0 here, as do the colour and texture getters
        /// (transparent black, null). Unity returns the default value that the shader declares for
        /// the property.
        /// </summary>
        public float GetFloat(string name) { float v; return _floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetInt(string name, int value) { _floats[name] = value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { _colors[name] = value; }
        public Color GetColor(string name) { Color v; return _colors.TryGetValue(name, out v) ? v : new Color(0f, 0f, 0f, 0f); }
        public void SetTexture(string name, Texture value) { _textures[name] = value; }
        public Texture GetTexture(string name) { Texture v; return _textures.TryGetValue(name, out v) ? v : null; }

        /// <summary>True if the property was ever set on this material.</summary>
        public bool HasProperty(string name)
        {
            // This is true only for names set on this material; Unity's HasProperty asks whether
            // the shader declares the property, whether or not it was ever set.
            return _floats.ContainsKey(name) || _colors.ContainsKey(name) || _textures.ContainsKey(name);
        }

        /// <summary>The names of all properties set on this material (host read-back).</summary>
        public string[] GetPropertyNames()
        {
            var all = new List<string>();
            all.AddRange(_floats.Keys); all.AddRange(_colors.Keys); all.AddRange(_textures.Keys);
            return all.ToArray();
        }

        private bool HasColor(string name) { return _colors.ContainsKey(name); }

        public void CopyPropertiesFromMaterial(Material mat) { CopyFrom(mat); }

        private void CopyFrom(Material source)
        {
            shader = source.shader;
            _renderQueue = source._renderQueue;
            foreach (var kv in source._floats) _floats[kv.Key] = kv.Value;
            foreach (var kv in source._colors) _colors[kv.Key] = kv.Value;
            foreach (var kv in source._textures) _textures[kv.Key] = kv.Value;
        }
    }

    /// <summary>Geometry: vertex, normal, uv and index arrays, checked as Unity checks them.</summary>
    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector2[] _uv = new Vector2[0];
        private int[] _triangles = new int[0];

        public Mesh() { }

        public int vertexCount { get { return _vertices.Length; } }

        /// <summary>Centre and size of the vertices' box, as computed by the last RecalculateBounds.</summary>
        public Vector3 boundsCenter { get; private set; }
        public Vector3 boundsSize { get; private set; }

        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set
            {
                value = value ?? new Vector3[0];
                if (value.Length < _vertices.Length)
                {
                    // Shrinking: attributes and indices that no longer fit are dropped, as Unity does.
                    if (_normals.Length > 0 && _normals.Length != value.Length) _normals = new Vector3[0];
                    if (_uv.Length > 0 && _uv.Length != value.Length) _uv = new Vector2[0];
                    foreach (var t in _triangles)
                        if (t >= value.Length) { _triangles = new int[0]; break; }
                }
                _vertices = (Vector3[])value.Clone();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
            set
            {
                value = value ?? new Vector3[0];
                if (value.Length != 0 && value.Length != _vertices.Length)
                {
                    Debug.LogError("Mesh.normals is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                    return;
                }
                _normals = (Vector3[])value.Clone();
            }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])_uv.Clone(); }
            set
            {
                value = value ?? new Vector2[0];
                if (value.Length != 0 && value.Length != _vertices.Length)
                {
                    Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                    return;
                }
                _uv = (Vector2[])value.Clone();
            }
        }

        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set
            {
                value = value ?? new int[0];
                if (value.Length % 3 != 0)
                {
                    Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
                    return;
                }
                foreach (var t in value)
                    if (t < 0 || t >= _vertices.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices. IndexCount: " +
                                       value.Length + ", VertexCount: " + _vertices.Length);
                        return;
                    }
                // Assigning triangles does not update boundsCenter or boundsSize here; only
                // RecalculateBounds does. Unity recalculates the bounds automatically when
                // triangles are assigned.
                _triangles = (int[])value.Clone();
            }
        }

        public void Clear() { Clear(true); }

        /// <summary>
        /// The keepVertexLayout argument is ignored: every array is emptied either way, while Unity
        /// uses the flag to decide whether the vertex attribute layout survives the clear.
        /// </summary>
        public void Clear(bool keepVertexLayout)
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _uv = new Vector2[0];
            _triangles = new int[0];
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { boundsCenter = new Vector3(0f, 0f, 0f); boundsSize = new Vector3(0f, 0f, 0f); return; }
            float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
            float maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;
            foreach (var v in _vertices)
            {
                minX = Math.Min(minX, v.x); minY = Math.Min(minY, v.y); minZ = Math.Min(minZ, v.z);
                maxX = Math.Max(maxX, v.x); maxY = Math.Max(maxY, v.y); maxZ = Math.Max(maxZ, v.z);
            }
            boundsCenter = new Vector3((minX + maxX) / 2, (minY + maxY) / 2, (minZ + maxZ) / 2);
            boundsSize = new Vector3(maxX - minX, maxY - minY, maxZ - minZ);
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            for (int k = 0; k + 2 < _triangles.Length; k += 3)
            {
                Vector3 a = _vertices[_triangles[k]], b = _vertices[_triangles[k + 1]], c = _vertices[_triangles[k + 2]];
                float ux = b.x - a.x, uy = b.y - a.y, uz = b.z - a.z, vx = c.x - a.x, vy = c.y - a.y, vz = c.z - a.z;
                var f = new Vector3(uy * vz - uz * vy, uz * vx - ux * vz, ux * vy - uy * vx);
                for (int j = 0; j < 3; j++)
                {
                    var p = n[_triangles[k + j]];
                    n[_triangles[k + j]] = new Vector3(p.x + f.x, p.y + f.y, p.z + f.z);
                }
            }
            for (int k = 0; k < n.Length; k++)
            {
                float len = (float)Math.Sqrt(n[k].x * n[k].x + n[k].y * n[k].y + n[k].z * n[k].z);
                if (len > 0) n[k] = new Vector3(n[k].x / len, n[k].y / len, n[k].z / len);
            }
            _normals = n;
        }

        internal Mesh Copy()
        {
            return new Mesh
            {
                name = name + " Instance", _vertices = _vertices, _normals = _normals, _uv = _uv, _triangles = _triangles,
                boundsCenter = boundsCenter, boundsSize = boundsSize,
            };
        }
    }

    /// <summary>Holds the mesh a MeshRenderer draws.</summary>
    public sealed class MeshFilter : Component
    {
        private Mesh _mesh;
        private bool _instanced;

        /// <summary>The shared mesh (may be null).</summary>
        public Mesh sharedMesh
        {
            get { return _mesh; }
            set { _mesh = value; _instanced = false; }
        }

        /// <summary>This filter's own mesh: a copy of the shared mesh made on first use (a new empty mesh if none).</summary>
        public Mesh mesh
        {
            get
            {
                if (!_instanced || _mesh == null)
                {
                    _mesh = _mesh != null ? _mesh.Copy() : new Mesh { name = "Mesh" };
                    _instanced = true;
                }
                return _mesh;
            }
            set { _mesh = value; _instanced = true; }
        }
    }

    /// <summary>Base of everything that draws: enabled flag and materials.</summary>
    public class Renderer : Component
    {
        private Material[] _shared = new Material[0];
        private bool _instanced;

        public bool enabled { get; set; } = true;

        /// <summary>The first shared material.</summary>
        public Material sharedMaterial
        {
            get { return _shared.Length > 0 ? _shared[0] : null; }
            set { _shared = new[] { value }; _instanced = false; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_shared.Clone(); }
            set { _shared = value != null ? (Material[])value.Clone() : new Material[0]; _instanced = false; }
        }

        /// <summary>This renderer's own material: the shared one is copied on first use, as in Unity.</summary>
        public Material material
        {
            get
            {
                Instance();
                return _shared.Length > 0 ? _shared[0] : null;
            }
            set
            {
                _shared = new[] { value };
                _instanced = true;
            }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])_shared.Clone(); }
            set { _shared = value != null ? (Material[])value.Clone() : new Material[0]; _instanced = true; }
        }

        private void Instance()
        {
            if (_instanced) return;
            if (_shared.Length == 0) _shared = new[] { new Material(Shader.Find("Standard")) { name = "Default-Material" } };
            for (int k = 0; k < _shared.Length; k++)
                if (!ReferenceEquals(_shared[k], null))
                    _shared[k] = new Material(_shared[k]) { name = _shared[k].name + " (Instance)" };
            _instanced = true;
        }

        /// <summary>
        /// This only combines enabled with the object's active state, whereas Unity's isVisible is
        /// true only when some camera actually sees the renderer.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MeshRenderer : Renderer { }

    /// <summary>Draws a sprite, tinted by color.</summary>
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    /// <summary>Colour to/from HTML strings.</summary>
    public static class ColorUtility
    {
        /// <summary>"RRGGBB" in upper-case hex.</summary>
        public static string ToHtmlStringRGB(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b);
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            return Hex(color.r) + Hex(color.g) + Hex(color.b) + Hex(color.a);
        }

        private static string Hex(float f)
        {
            return ((int)Math.Round(Math.Clamp(f, 0f, 1f) * 255f)).ToString("X2");
        }
    }
}
