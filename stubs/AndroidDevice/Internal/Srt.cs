// Not a Java class: the SubRip (.srt) reading the video plug-in's subtitle renderer does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace AndroidDevice.Internal
{
    public sealed class SrtCue
    {
        public int StartMs;
        public int EndMs;
        public string Text;
    }

    public static class Srt
    {
        private static readonly Regex Timing = new Regex(
            @"(\d+):(\d{1,2}):(\d{1,2})[,.](\d{1,3})\s*-->\s*(\d+):(\d{1,2}):(\d{1,2})[,.](\d{1,3})");
        private static readonly Regex Tags = new Regex(@"<[^>]+>|\{\\[^}]*\}");

        /// <summary>The cues of the file, in time order; throws FormatException when no cue can be read.</summary>
        public static List<SrtCue> Parse(string path)
        {
            var text = File.ReadAllText(path, Encoding.UTF8).Replace("\r\n", "\n").Replace('\r', '\n');
            var cues = new List<SrtCue>();
            var lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                var m = Timing.Match(lines[i]);
                if (!m.Success) continue;
                var body = new List<string>();
                int j = i + 1;
                while (j < lines.Length && lines[j].Trim().Length > 0)
                {
                    body.Add(Tags.Replace(lines[j].Trim(), string.Empty));
                    j++;
                }
                cues.Add(new SrtCue
                {
                    StartMs = Ms(m, 1),
                    EndMs = Ms(m, 5),
                    Text = string.Join("\n", body)
                });
                i = j;
            }
            if (cues.Count == 0) throw new FormatException("no SubRip cue in " + Path.GetFileName(path));
            cues.Sort((a, b) => a.StartMs.CompareTo(b.StartMs));
            return cues;
        }

        private static int Ms(Match m, int g)
        {
            int h = int.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture);
            int mi = int.Parse(m.Groups[g + 1].Value, CultureInfo.InvariantCulture);
            int s = int.Parse(m.Groups[g + 2].Value, CultureInfo.InvariantCulture);
            var frac = m.Groups[g + 3].Value.PadRight(3, '0');
            int ms = int.Parse(frac, CultureInfo.InvariantCulture);
            return ((h * 60 + mi) * 60 + s) * 1000 + ms;
        }

        /// <summary>The text showing at <paramref name="positionMs"/>, or "" between cues.</summary>
        public static string TextAt(List<SrtCue> cues, long positionMs)
        {
            if (cues == null) return string.Empty;
            var parts = new List<string>();
            foreach (var c in cues)
            {
                if (c.StartMs > positionMs) break;
                if (positionMs < c.EndMs) parts.Add(c.Text);
            }
            return string.Join("\n", parts);
        }

        // ------------------------------------------------------------ tracks and languages beside a video

        /// <summary>
        /// "movie.en.srt" → ("movie", "en"); "movie.srt" → ("movie", null). A two- or three-letter part
        /// (optionally with a region, "pt-BR") before ".srt" is a language tag.
        /// </summary>
        public static void SplitName(string path, out string stem, out string language)
        {
            var name = Path.GetFileNameWithoutExtension(path);
            var m = Regex.Match(name, @"^(.+)\.([A-Za-z]{2,3}(?:[-_][A-Za-z]{2})?)$");
            if (m.Success)
            {
                stem = m.Groups[1].Value;
                language = m.Groups[2].Value;
            }
            else
            {
                stem = name;
                language = null;
            }
        }

        /// <summary>The language files of one subtitle track: the .srt files beside it with the same stem.</summary>
        public static List<string> TrackFiles(string subtitlePath)
        {
            var result = new List<string>();
            if (string.IsNullOrEmpty(subtitlePath) || !File.Exists(subtitlePath)) return result;
            string stem, lang;
            SplitName(subtitlePath, out stem, out lang);
            var dir = Path.GetDirectoryName(subtitlePath);
            foreach (var f in Directory.GetFiles(dir, "*.srt"))
            {
                string s2, l2;
                SplitName(f, out s2, out l2);
                if (string.Equals(s2, stem, StringComparison.OrdinalIgnoreCase)) result.Add(f);
            }
            // The untagged file first, then the languages by file name.
            result.Sort((a, b) =>
            {
                string sa, la, sb, lb;
                SplitName(a, out sa, out la);
                SplitName(b, out sb, out lb);
                if ((la == null) != (lb == null)) return la == null ? -1 : 1;
                return StringComparer.OrdinalIgnoreCase.Compare(a, b);
            });
            return result;
        }

        private static readonly Dictionary<string, string> LanguageNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            {"ar", "Arabic"}, {"de", "German"}, {"el", "Greek"}, {"en", "English"}, {"es", "Spanish"}, {"fi", "Finnish"},
            {"fr", "French"}, {"he", "Hebrew"}, {"hi", "Hindi"}, {"it", "Italian"}, {"ja", "Japanese"}, {"ko", "Korean"},
            {"nl", "Dutch"}, {"no", "Norwegian"}, {"pl", "Polish"}, {"pt", "Portuguese"}, {"ru", "Russian"}, {"sv", "Swedish"},
            {"tr", "Turkish"}, {"uk", "Ukrainian"}, {"zh", "Chinese"}, {"da", "Danish"}, {"cs", "Czech"}, {"hu", "Hungarian"},
            {"eng", "English"}, {"spa", "Spanish"}, {"fra", "French"}, {"deu", "German"}, {"ita", "Italian"}, {"por", "Portuguese"}
        };

        /// <summary>
        /// The name a language track is shown and selected by: the English name of its tag ("en" →
        /// "English", "pt-BR" → "Portuguese (BR)"), the tag itself when unknown, "Default" for an untagged file.
        /// </summary>
        public static string LanguageName(string path)
        {
            string stem, lang;
            SplitName(path, out stem, out lang);
            if (lang == null) return "Default";
            var parts = lang.Split('-', '_');
            string name;
            if (!LanguageNames.TryGetValue(parts[0], out name)) return lang;
            return parts.Length > 1 ? name + " (" + parts[1].ToUpperInvariant() + ")" : name;
        }
    }
}
