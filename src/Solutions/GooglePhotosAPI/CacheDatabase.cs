using System.IO;
using System.Text;
using UnityEngine;

namespace Solutions.GooglePhotosAPI {
    /// <summary>
    /// The lists the client fetched, kept as JSON files under persistentDataPath so the cloud tab
    /// can show them offline: per source and account, the album list (no cloud id) and the media
    /// list of each album ("" for all pictures).
    /// </summary>
    public static class CacheDatabase {
        private const string AlbumList = "albums";

        /// <summary>The account's cached album list (Albums JSON), or null.</summary>
        public static string GetMediaListList(string source, string account) {
            return Read(PathOf(source, account, AlbumList));
        }

        /// <summary>The cached media list (MediaItems JSON) of one album, or null; a null or empty
        /// cloudId is the list of all pictures.</summary>
        public static string GetMediaListList(string source, string account, string cloudId) {
            return Read(PathOf(source, account, "media-" + (cloudId ?? string.Empty)));
        }

        internal static void SetMediaListList(string source, string account, string json) {
            Write(PathOf(source, account, AlbumList), json);
        }

        internal static void SetMediaListList(string source, string account, string cloudId, string json) {
            Write(PathOf(source, account, "media-" + (cloudId ?? string.Empty)), json);
        }

        /// <summary>Forgets everything cached for an account (when it is removed).</summary>
        internal static void Remove(string source, string account) {
            var folder = Path.GetDirectoryName(PathOf(source, account, AlbumList));
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        private static string PathOf(string source, string account, string name) {
            return Path.Combine(Application.persistentDataPath, "CacheDatabase", Safe(source), Safe(account), Safe(name) + ".json");
        }

        /// <summary>Letters, digits and @ . _ - stay; anything else becomes ~XX so names stay distinct.</summary>
        private static string Safe(string part) {
            var text = new StringBuilder();
            foreach (var c in part ?? string.Empty) {
                if (char.IsLetterOrDigit(c) && c < 128 || c == '@' || c == '.' || c == '_' || c == '-') text.Append(c);
                else text.Append('~').Append(((int)c).ToString("X2"));
            }
            return text.Length == 0 || text.ToString().Trim('.').Length == 0 ? "~" + text : text.ToString();
        }

        private static string Read(string path) {
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        private static void Write(string path, string json) {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temporary = path + ".tmp";
            File.WriteAllText(temporary, json);
            File.Move(temporary, path, true);
        }
    }
}
