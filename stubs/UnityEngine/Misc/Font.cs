// Stand-in for the Unity engine's Font (UnityEngine.TextRenderingModule): a named font asset. There
// are no glyphs here; the UI's stand-in TextGenerator measures text without font metrics.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font() { }

        public Font(string name) { this.name = name; }

        /// <summary>The size the font was imported at (0 = dynamic).</summary>
        public int fontSize { get; set; }
        public bool dynamic { get; set; } = true;
        public int lineHeight { get; set; } = 16;

        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            return new Font(fontname) { fontSize = size };
        }
    }
}
