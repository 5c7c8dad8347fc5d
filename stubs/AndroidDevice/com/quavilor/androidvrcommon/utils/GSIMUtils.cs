// Stands in for androidvrcommon.utils.GSIMUtils, the analytics logger: insertLog(context,
// featureCode, extra, value) (static; the C# side makes one instance, then calls it statically)
// appends one event per line to LogPath as JSON: {"time":"…","code":"…","extra":…,"value":…}
// (extra/value null when not given), and keeps it in Events.
// Host/test setting: LogPath (default: gsim-<process id>.log in the temp folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace com.quavilor.androidvrcommon.utils
{
    public sealed class GsimEvent
    {
        public DateTimeOffset Time;
        public string Code;
        public string Extra;
        public object Value;
    }

    public class GSIMUtils
    {
        public static string LogPath = Path.Combine(Path.GetTempPath(), "gsim-" + Environment.ProcessId + ".log");

        private static readonly List<GsimEvent> _events = new List<GsimEvent>();

        public static IReadOnlyList<GsimEvent> Events
        {
            get { lock (_events) return _events.ToArray(); }
        }

        public GSIMUtils() { }

        public static void insertLog(android.content.Context context, string featureCode, string extra, object value)
        {
            var e = new GsimEvent { Time = DateTimeOffset.Now, Code = featureCode, Extra = extra, Value = value };
            var line = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "time", e.Time.ToString("o") }, { "code", featureCode }, { "extra", extra }, { "value", value }
            });
            lock (_events)
            {
                _events.Add(e);
                var dir = Path.GetDirectoryName(LogPath);
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.AppendAllText(LogPath, line + "\n");
            }
        }
    }
}
