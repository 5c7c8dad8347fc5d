// Not a Java class: the part of Android's MediaStore (and its media scanner) the providers query.
// It walks a folder tree like the scanner does (hidden folders, folders holding ".nomedia" and the
// top-level "Android" folder are skipped), recognises media by extension, and reads each file's
// facts from its bytes (MediaInfo), caching them while the file's size and time are unchanged.
// _ID values are handed out once per path and stay stable for the process, like the database's.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AndroidDevice.Internal
{
    public sealed class MediaRecord
    {
        public long Id;
        public string Path;
        public string Name;
        public string Folder;
        public string FolderName;
        public int BucketId;
        public string MimeType;
        public bool IsVideo;
        public bool IsGif;
        public long SizeBytes;
        public long LastModifiedMs;
        public MediaInfo Info;

        /// <summary>EXIF/MP4 date when the file has one, else the file's last-modified time (as MediaStore does).</summary>
        public long DateTakenMs { get { return Info.DateTakenMs > 0 ? Info.DateTakenMs : LastModifiedMs; } }
        public bool Valid { get { return Info.Valid; } }
        /// <summary>0 for a file that can't be read: MediaStore leaves its size empty.</summary>
        public int Width { get { return Info.Valid ? Info.Width : 0; } }
        public int Height { get { return Info.Valid ? Info.Height : 0; } }
        public int DurationMs { get { return (int)Math.Min(int.MaxValue, Info.DurationMs); } }

        /// <summary>Equirectangular 360 content: a 2:1 picture (or GPano projection "equirectangular" covering 360x180).</summary>
        public bool Is360
        {
            get
            {
                if (!Info.Valid || Info.Width <= 0 || Info.Height <= 0) return false;
                if (Info.HasGPano)
                    return Info.CroppedAreaImageWidthPixels == Info.FullPanoWidthPixels &&
                           Info.CroppedAreaImageHeightPixels == Info.FullPanoHeightPixels &&
                           Info.FullPanoWidthPixels == 2 * Info.FullPanoHeightPixels;
                return Info.Width == 2 * Info.Height;
            }
        }

        /// <summary>The model name GalleryContentFactory maps ("Image", "Gif", "Panorama", "Surround", "Video").</summary>
        public string Classz
        {
            get
            {
                if (IsVideo) return "Video";
                if (IsGif) return "Gif";
                if (Info.Valid && Info.HasGPano && !Is360) return "Surround";
                if (Info.Valid && Info.Width > 2 * Info.Height && !Is360) return "Panorama";
                return "Image";
            }
        }

        public string Location
        {
            get
            {
                if (Info.Latitude == null || Info.Longitude == null) return string.Empty;
                double la = Info.Latitude.Value, lo = Info.Longitude.Value;
                return string.Format(CultureInfo.InvariantCulture, "{0:0.0000}° {1}, {2:0.0000}° {3}",
                    Math.Abs(la), la < 0 ? "S" : "N", Math.Abs(lo), lo < 0 ? "W" : "E");
            }
        }
    }

    public static class MediaStore
    {
        /// <summary>The device's shared storage, as the app's code names it (Cfg reads cfg.txt here).</summary>
        public const string StorageRoot = "/storage/emulated/0";

        private static readonly object Gate = new object();
        private static readonly Dictionary<string, long> Ids = new Dictionary<string, long>(StringComparer.Ordinal);
        private static readonly Dictionary<string, MediaRecord> Cache = new Dictionary<string, MediaRecord>(StringComparer.Ordinal);
        private static long _nextId = 1;

        /// <summary>Raised by NotifyChange (the media scanner's broadcast); providers that listen rebuild their lists.</summary>
        public static event Action Changed;

        /// <summary>Tell listening providers the files changed (what MediaScannerConnection.scanFile triggers).</summary>
        public static void NotifyChange()
        {
            var h = Changed;
            if (h != null) h();
        }

        /// <summary>Java's String.hashCode of the lower-cased folder path: MediaStore's BUCKET_ID.</summary>
        public static int BucketIdOf(string folder)
        {
            return JavaHash((folder ?? string.Empty).TrimEnd('/').ToLowerInvariant());
        }

        public static int JavaHash(string s)
        {
            int h = 0;
            foreach (char c in s) h = unchecked(31 * h + c);
            return h;
        }

        public static long IdOf(string path)
        {
            lock (Gate)
            {
                long id;
                if (!Ids.TryGetValue(path, out id))
                {
                    id = _nextId++;
                    Ids[path] = id;
                }
                return id;
            }
        }

        /// <summary>The record of one media file, or null if it is not a media file or does not exist.</summary>
        public static MediaRecord Get(string path)
        {
            if (string.IsNullOrEmpty(path) || !MediaInfo.IsMediaPath(path)) return null;
            FileInfo fi;
            try
            {
                fi = new FileInfo(path);
                if (!fi.Exists) return null;
            }
            catch (Exception) { return null; }
            var full = fi.FullName;
            long mtime = new DateTimeOffset(fi.LastWriteTimeUtc).ToUnixTimeMilliseconds();
            lock (Gate)
            {
                MediaRecord r;
                if (Cache.TryGetValue(full, out r) && r.SizeBytes == fi.Length && r.LastModifiedMs == mtime) return r;
            }
            var folder = System.IO.Path.GetDirectoryName(full) ?? "/";
            var rec = new MediaRecord
            {
                Id = IdOf(full),
                Path = full,
                Name = fi.Name,
                Folder = folder,
                FolderName = System.IO.Path.GetFileName(folder.TrimEnd('/')),
                BucketId = BucketIdOf(folder),
                MimeType = MediaInfo.MimeTypeOf(full),
                IsVideo = MediaInfo.IsVideoPath(full),
                IsGif = fi.Extension.Equals(".gif", StringComparison.OrdinalIgnoreCase),
                SizeBytes = fi.Length,
                LastModifiedMs = mtime,
                Info = MediaInfo.ReadFile(full)
            };
            lock (Gate) Cache[full] = rec;
            return rec;
        }

        /// <summary>All media under <paramref name="root"/> (recursively), like a MediaStore query over that volume.</summary>
        public static List<MediaRecord> Scan(string root)
        {
            var list = new List<MediaRecord>();
            if (string.IsNullOrEmpty(root) || !Directory.Exists(root)) return list;
            Walk(new DirectoryInfo(root), true, list);
            return list;
        }

        /// <summary>The media directly inside one folder (no recursion), e.g. one folder of a USB stick.</summary>
        public static List<MediaRecord> ListFolder(string folder)
        {
            var list = new List<MediaRecord>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return list;
            foreach (var f in SafeFiles(new DirectoryInfo(folder)))
            {
                var r = Get(f.FullName);
                if (r != null) list.Add(r);
            }
            return list;
        }

        /// <summary>Sub-folders that are shown to the user (not hidden).</summary>
        public static List<DirectoryInfo> VisibleSubfolders(string folder)
        {
            var list = new List<DirectoryInfo>();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return list;
            try
            {
                foreach (var d in new DirectoryInfo(folder).GetDirectories())
                    if (!d.Name.StartsWith(".", StringComparison.Ordinal)) list.Add(d);
            }
            catch (Exception) { }
            return list;
        }

        private static IEnumerable<FileInfo> SafeFiles(DirectoryInfo d)
        {
            try { return d.GetFiles(); }
            catch (Exception) { return new FileInfo[0]; }
        }

        private static void Walk(DirectoryInfo dir, bool isRoot, List<MediaRecord> into)
        {
            FileInfo[] files;
            DirectoryInfo[] dirs;
            try
            {
                files = dir.GetFiles();
                dirs = dir.GetDirectories();
            }
            catch (Exception) { return; }
            if (files.Any(f => f.Name == ".nomedia")) return;
            foreach (var f in files)
            {
                if (f.Name.StartsWith(".", StringComparison.Ordinal)) continue;
                var r = Get(f.FullName);
                if (r != null) into.Add(r);
            }
            foreach (var d in dirs)
            {
                if (d.Name.StartsWith(".", StringComparison.Ordinal)) continue;
                if (isRoot && d.Name == "Android") continue;
                if ((d.Attributes & FileAttributes.ReparsePoint) != 0) continue;
                Walk(d, false, into);
            }
        }

        // ------------------------------------------------------------ sorting (SortBy / Order of the app)

        public const int SortByName = 0, SortByType = 1, SortByTime = 2, SortBySize = 3;
        public const int OrderAscending = 0, OrderDescending = 1;

        public static List<MediaRecord> Sort(IEnumerable<MediaRecord> items, int sortBy, int order)
        {
            Comparison<MediaRecord> cmp;
            switch (sortBy)
            {
                case SortByName: cmp = (a, b) => CompareNames(a.Name, b.Name); break;
                case SortByType:
                    cmp = (a, b) =>
                    {
                        int c = string.CompareOrdinal(a.MimeType, b.MimeType);
                        return c != 0 ? c : CompareNames(a.Name, b.Name);
                    };
                    break;
                case SortBySize: cmp = (a, b) => a.SizeBytes.CompareTo(b.SizeBytes); break;
                default: cmp = (a, b) => a.DateTakenMs.CompareTo(b.DateTakenMs); break;
            }
            var list = items.ToList();
            // Ties fall back to the path so every run orders the same files the same way.
            Comparison<MediaRecord> full = (a, b) =>
            {
                int c = cmp(a, b);
                return c != 0 ? c : string.CompareOrdinal(a.Path, b.Path);
            };
            list.Sort(full);
            if (order == OrderDescending) list.Reverse();
            return list;
        }

        public static int CompareNames(string a, string b)
        {
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Newest first: the order of the Pictures tab and of stories.</summary>
        public static List<MediaRecord> ByDateDescending(IEnumerable<MediaRecord> items)
        {
            return Sort(items, SortByTime, OrderDescending);
        }

        // ------------------------------------------------------------ dates as the UI shows them

        public static DateTime LocalTime(long ms)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(ms).ToLocalTime().DateTime;
        }

        public static string FormatDay(long ms)
        {
            return LocalTime(ms).ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
        }

        public static string FormatMonth(long ms)
        {
            return LocalTime(ms).ToString("MMMM yyyy", CultureInfo.InvariantCulture);
        }
    }
}
