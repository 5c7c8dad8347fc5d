// Stand-in for the Unity engine's Application, PlayerPrefs and Resources: settings a host can set,
// preferences kept in a file under persistentDataPath, and assets read from the Resources folder
// that ships beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
        public static string persistentDataPath { get; set; } =
            Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
        public static string version { get; set; } = "1.0";
        public static bool isEditor { get; set; }
        public static bool isPlaying { get; set; } = true;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Set by Quit; the host stops when it sees it (and clears it for a new run).</summary>
        public static bool quitRequested { get; set; }

        public static event Action quitting;

        /// <summary>
        /// Unlike Unity, which ends the player, this only sets quitRequested and raises quitting;
        /// the process keeps running until the host acts on the flag.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            quitting?.Invoke();
        }

        /// <summary>
        /// The body is empty in this stub, so the call changes nothing, while Unity sets which
        /// stack trace is logged for that log type.
        /// </summary>
        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType)
        {
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values == null || _loadedFrom != FilePath)
                {
                    _loadedFrom = FilePath;
                    _values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        /// <summary>
        /// Each set writes the whole JSON file at once, while Unity keeps changes in memory until
        /// Save or quit and stores them in a platform store rather than a file under
        /// persistentDataPath.
        /// </summary>
        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class Resources
    {
        /// <summary>The Resources folder: the one copied beside the program from the app's code.</summary>
        public static string root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Text files load as TextAsset, images as Texture2D, JSON files as ScriptableObjects
        /// (JsonUtility); a missing asset gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
            if (file == null) return null;
            Object asset;
            // Asking for Object gives a TextAsset here even for an image or JSON file, while Unity
            // returns the asset as whatever type it is.
            if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (typeof(Texture2D).IsAssignableFrom(typeof(T)))
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file));
                asset = texture;
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                var so = ScriptableObject.CreateInstance(typeof(T));
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                asset = so;
            }
            else
            {
                // Any other type, such as a prefab, gives null here, while Unity loads it.
                return null;
            }
            asset.name = Path.GetFileName(path);
            return asset as T;
        }
    }
}
