// Not a Java class: the app's string resources (res/values/strings.xml), which on the device the
// Activity resolves by name. Read from Resources/strings.xml next to the running program (the app
// project copies app/Resources/** to its output) unless UnityPlayerActivity.StringsPath says
// otherwise. <string> and <plurals> (whose "other" item is returned, since getString gets no
// quantity) are read; Android's escapes (\' \" \n \t \@ \?) are undone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace AndroidDevice.Internal
{
    public static class AppStrings
    {
        private static Dictionary<string, string> _strings;
        private static string _loadedFrom;

        public static string DefaultPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources", "strings.xml"); }
        }

        /// <summary>The text of <paramref name="name"/>, or null when the resources have no such name.</summary>
        public static string Get(string path, string name)
        {
            if (name == null) return null;
            var map = Load(path ?? DefaultPath);
            string s;
            return map.TryGetValue(name, out s) ? s : null;
        }

        public static IReadOnlyDictionary<string, string> All(string path)
        {
            return Load(path ?? DefaultPath);
        }

        private static Dictionary<string, string> Load(string path)
        {
            lock (typeof(AppStrings))
            {
                if (_strings != null && _loadedFrom == path) return _strings;
                var map = new Dictionary<string, string>(StringComparer.Ordinal);
                if (File.Exists(path))
                {
                    var doc = XDocument.Load(path, LoadOptions.PreserveWhitespace);
                    foreach (var e in doc.Root.Elements())
                    {
                        var name = (string)e.Attribute("name");
                        if (name == null) continue;
                        if (e.Name.LocalName == "string") map[name] = Unescape(e.Value);
                        else if (e.Name.LocalName == "plurals")
                        {
                            string other = null, any = null;
                            foreach (var item in e.Elements("item"))
                            {
                                var text = Unescape(item.Value);
                                if (any == null) any = text;
                                if ((string)item.Attribute("quantity") == "other") other = text;
                            }
                            map[name] = other ?? any ?? string.Empty;
                        }
                    }
                }
                else
                {
                    DeviceLoop.Log("strings resource not found at " + path);
                }
                _strings = map;
                _loadedFrom = path;
                return map;
            }
        }

        /// <summary>Android's resource string rules: outer quotes keep spaces, backslash escapes, runs of white space collapse.</summary>
        public static string Unescape(string raw)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            bool lastSpace = false;
            for (int i = 0; i < raw.Length; i++)
            {
                char c = raw[i];
                if (c == '"') { quoted = !quoted; continue; }
                if (c == '\\' && i + 1 < raw.Length)
                {
                    char n = raw[++i];
                    switch (n)
                    {
                        case 'n': sb.Append('\n'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            if (i + 4 < raw.Length)
                            {
                                sb.Append((char)Convert.ToInt32(raw.Substring(i + 1, 4), 16));
                                i += 4;
                            }
                            break;
                        default: sb.Append(n); break;
                    }
                    lastSpace = false;
                    continue;
                }
                if (!quoted && char.IsWhiteSpace(c))
                {
                    if (!lastSpace) sb.Append(' ');
                    lastSpace = true;
                    continue;
                }
                sb.Append(c);
                lastSpace = false;
            }
            return sb.ToString().Trim();
        }
    }
}
