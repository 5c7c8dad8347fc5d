// Stand-in for the Unity engine's UI (UnityEngine.TextAnchor, FontStyle, HorizontalWrapMode,
// VerticalWrapMode, TextGenerationSettings, TextGenerator): text settings and measuring.
// There are no fonts (so no font field) and no font metrics: every character is
// fontSize * 0.5 wide and a line is fontSize * lineSpacing high (in pixels, i.e. times
// scaleFactor); rich-text tags take no room.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public enum HorizontalWrapMode
    {
        Wrap = 0,
        Overflow = 1
    }

    public enum VerticalWrapMode
    {
        Truncate = 0,
        Overflow = 1
    }

    public struct TextGenerationSettings
    {
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    public sealed class TextGenerator
    {
        /// <summary>Share of fontSize one character takes across.</summary>
        public const float CharacterWidthFactor = 0.5f;

        private static readonly Regex s_Tags = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>", RegexOptions.Compiled);

        private string m_LastString;
        private TextGenerationSettings m_LastSettings;

        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public int lineCount { get; private set; }
        public int characterCount { get; private set; }
        public int characterCountVisible => characterCount;
        public int vertexCount => characterCount * 4;
        public Rect rectExtents { get; private set; }
        public int fontSizeUsedForBestFit { get; private set; }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            float width = 0f;
            foreach (var line in Lines(str, settings)) width = Mathf.Max(width, LineWidth(line, settings));
            return width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            return WrappedLines(str, settings).Count * LineHeight(settings);
        }

        /// <summary>Measures str (line and character counts, extents) as the last generated text.</summary>
        public bool Populate(string str, TextGenerationSettings settings)
        {
            // Only the six settings the measuring reads are compared; Unity's generator compares
            // the whole settings struct before it reuses its last result.
            if (m_LastString == str && Same(m_LastSettings, settings)) return true;
            m_LastString = str;
            m_LastSettings = settings;
            // verticalOverflow is never read, so lines beyond the extents' height are still
            // counted, where Unity's Truncate mode drops them.
            var lines = WrappedLines(str, settings);
            lineCount = string.IsNullOrEmpty(str) ? 0 : lines.Count;
            int chars = 0;
            float width = 0f;
            foreach (var line in lines)
            {
                chars += line.Length;
                width = Mathf.Max(width, LineWidth(line, settings));
            }
            characterCount = chars;
            // resizeTextForBestFit is ignored: the requested fontSize is reported, where Unity
            // reports the size it chose between the min and max sizes.
            fontSizeUsedForBestFit = settings.fontSize;
            rectExtents = new Rect(0f, 0f, width, lineCount * LineHeight(settings));
            return true;
        }

        public void Invalidate()
        {
            m_LastString = null;
        }

        private static bool Same(TextGenerationSettings a, TextGenerationSettings b)
        {
            return a.fontSize == b.fontSize && a.lineSpacing == b.lineSpacing && a.scaleFactor == b.scaleFactor &&
                   a.richText == b.richText && a.horizontalOverflow == b.horizontalOverflow && a.generationExtents == b.generationExtents;
        }

        private static float Scale(TextGenerationSettings settings)
        {
            return settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
        }

        private static float LineWidth(string line, TextGenerationSettings settings)
        {
            return line.Length * settings.fontSize * CharacterWidthFactor * Scale(settings);
        }

        private static float LineHeight(TextGenerationSettings settings)
        {
            float spacing = settings.lineSpacing > 0f ? settings.lineSpacing : 1f;
            return settings.fontSize * spacing * Scale(settings);
        }

        private static string[] Lines(string str, TextGenerationSettings settings)
        {
            if (string.IsNullOrEmpty(str)) return new[] { "" };
            if (settings.richText) str = s_Tags.Replace(str, "");
            return str.Replace("\r\n", "\n").Split('\n');
        }

        /// <summary>The lines, broken at spaces (or anywhere in a too-long word) to fit generationExtents.x when wrapping.</summary>
        private static List<string> WrappedLines(string str, TextGenerationSettings settings)
        {
            var result = new List<string>();
            float charWidth = settings.fontSize * CharacterWidthFactor * Scale(settings);
            float maxWidth = settings.generationExtents.x * Scale(settings);
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && maxWidth > 0f && charWidth > 0f;
            int perLine = wrap ? Mathf.Max(1, Mathf.FloorToInt(maxWidth / charWidth)) : int.MaxValue;
            foreach (var line in Lines(str, settings))
            {
                var rest = line;
                while (rest.Length > perLine)
                {
                    // Wrapping here is fixed-width, unlike Unity's glyph metrics: with fontSize
                    // 20, extents.x 100 and scale 1, perLine is 10, so "hello big world" breaks at
                    // the space at index 9 into "hello big" and "world".
                    int cut = rest.LastIndexOf(' ', perLine);
                    if (cut <= 0) cut = perLine;
                    result.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart(' ');
                }
                result.Add(rest);
            }
            return result;
        }
    }
}
