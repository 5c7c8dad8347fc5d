/*
 * Presents a local folder the way a Google Photos service would: each subfolder not starting with
 * a dot becomes an album, and every file with a listed extension becomes a media item whose id is
 * a hash of its relative path. Albums, AllItems and Find rescan the disk on every call. Describe
 * caches the width, height and frame rate that MediaHeaders reads, per path and under a lock, and
 * reuses them until the file's write time or length changes. The account email and name come from
 * the first two nonblank lines of account.txt, or else from the folder name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GoogleStandIn
{
    /// <summary>One media file of the folder, as Google Photos would describe it.</summary>
    public sealed class MediaFile
    {
        public string Id;
        public string Path;
        public string FileName;
        public string MimeType;
        public string AlbumId;
        public int Width;
        public int Height;
        public double Fps;
        public DateTime CreationTimeUtc;
        public bool IsVideo => MimeType.StartsWith("video/", StringComparison.Ordinal);
    }

    /// <summary>One subfolder of the folder.</summary>
    public sealed class AlbumFolder
    {
        public string Id;
        public string Title;
        public List<MediaFile> Items = new List<MediaFile>();
    }

    /// <summary>
    /// Reads the media folder on each call (so added or removed files show up), keeping the
    /// header-derived sizes per file until the file changes.
    /// </summary>
    public sealed class MediaLibrary
    {
        private static readonly Dictionary<string, string> MimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            [".jpg"] = "image/jpeg", [".jpeg"] = "image/jpeg", [".png"] = "image/png", [".gif"] = "image/gif",
            [".bmp"] = "image/bmp", [".webp"] = "image/webp", [".heic"] = "image/heif",
            [".mp4"] = "video/mp4", [".m4v"] = "video/mp4", [".mov"] = "video/quicktime", [".webm"] = "video/webm",
            [".mkv"] = "video/x-matroska", [".3gp"] = "video/3gpp", [".avi"] = "video/x-msvideo",
        };

        private readonly object _gate = new object();
        private readonly Dictionary<string, (DateTime, long, int, int, double)> _headers = new Dictionary<string, (DateTime, long, int, int, double)>();

        public string Root { get; }
        public string AccountEmail { get; }
        public string AccountName { get; }

        public MediaLibrary(string root)
        {
            if (!Directory.Exists(root)) throw new DirectoryNotFoundException(root);
            Root = System.IO.Path.GetFullPath(root).TrimEnd(System.IO.Path.DirectorySeparatorChar);
            var folderName = System.IO.Path.GetFileName(Root);
            var accountFile = System.IO.Path.Combine(Root, "account.txt");
            var lines = File.Exists(accountFile)
                ? File.ReadAllLines(accountFile).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray()
                : new string[0];
            AccountEmail = lines.Length > 0 ? lines[0] : new string(folderName.ToLowerInvariant().Where(char.IsLetterOrDigit).ToArray()) + "@example.com";
            AccountName = lines.Length > 1 ? lines[1] : folderName;
        }

        public static string MimeTypeOf(string path) =>
            MimeTypes.TryGetValue(System.IO.Path.GetExtension(path), out var type) ? type : null;

        /// <summary>Opaque, stable id from a relative path.</summary>
        public static string IdOf(string prefix, string relativePath)
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(prefix + "/" + relativePath));
            return prefix + Base64Url(hash).Substring(0, 32);
        }

        public static string Base64Url(byte[] bytes) =>
            Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        /// <summary>Albums in title order, each with its items in file-name order.</summary>
        public List<AlbumFolder> Albums()
        {
            var albums = new List<AlbumFolder>();
            foreach (var dir in Directory.GetDirectories(Root).OrderBy(d => d, StringComparer.Ordinal))
            {
                var title = System.IO.Path.GetFileName(dir);
                if (title.StartsWith(".", StringComparison.Ordinal)) continue;
                var album = new AlbumFolder { Id = IdOf("A", title), Title = title };
                foreach (var file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    var item = Describe(file, album.Id);
                    if (item != null) album.Items.Add(item);
                }
                albums.Add(album);
            }
            return albums;
        }

        /// <summary>Every media file of the folder, newest first (as the library lists them).</summary>
        public List<MediaFile> AllItems()
        {
            var items = new List<MediaFile>();
            foreach (var file in Directory.GetFiles(Root))
            {
                var item = Describe(file, null);
                if (item != null) items.Add(item);
            }
            foreach (var album in Albums()) items.AddRange(album.Items);
            return items.OrderByDescending(i => i.CreationTimeUtc).ThenBy(i => i.Path, StringComparer.Ordinal).ToList();
        }

        public MediaFile Find(string id) => AllItems().FirstOrDefault(i => i.Id == id);

        private MediaFile Describe(string path, string albumId)
        {
            var mime = MimeTypeOf(path);
            if (mime == null) return null;
            var info = new FileInfo(path);
            var relative = System.IO.Path.GetRelativePath(Root, path).Replace('\\', '/');
            // Creation time here is the file's last write time, unlike Google Photos, which
            // reports when the photo or video was taken, not when the file was last changed.
            var item = new MediaFile
            {
                Id = IdOf("M", relative), Path = path, FileName = info.Name, MimeType = mime, AlbumId = albumId,
                CreationTimeUtc = info.LastWriteTimeUtc,
            };
            (DateTime, long, int, int, double) header;
            lock (_gate)
            {
                if (!_headers.TryGetValue(path, out header) || header.Item1 != info.LastWriteTimeUtc || header.Item2 != info.Length)
                {
                    var (w, h, fps) = MediaHeaders.Read(path, mime);
                    header = (info.LastWriteTimeUtc, info.Length, w, h, fps);
                    _headers[path] = header;
                }
            }
            item.Width = header.Item3;
            item.Height = header.Item4;
            item.Fps = header.Item5;
            return item;
        }
    }

    /// <summary>Width, height (and fps for MP4/MOV) from the first bytes of a file.</summary>
    public static class MediaHeaders
    {
        public static (int width, int height, double fps) Read(string path, string mime)
        {
            try
            {
                using var stream = File.OpenRead(path);
                switch (mime)
                {
                    case "image/png": return Png(stream);
                    case "image/jpeg": return Jpeg(stream);
                    case "image/gif": return Gif(stream);
                    case "image/bmp": return Bmp(stream);
                    case "video/mp4":
                    case "video/quicktime":
                    case "video/3gpp": return Mp4(stream);
                }
            }
            catch (IOException) { } // includes EndOfStreamException: a short or odd header gives 0 x 0
            // WebP, HEIC, WebM, Matroska and AVI files, and anything unreadable, come back as 0 x
            // 0 in this stub, whereas Google Photos reports real dimensions for the media it
            // holds.
            return (0, 0, 0);
        }

        private static byte[] ReadBytes(Stream s, int n)
        {
            var buf = new byte[n];
            int got = 0;
            while (got < n)
            {
                int r = s.Read(buf, got, n - got);
                if (r == 0) throw new EndOfStreamException();
                got += r;
            }
            return buf;
        }

        private static int BigEndian(byte[] b, int at, int n)
        {
            int v = 0;
            for (int i = 0; i < n; i++) v = (v << 8) | b[at + i];
            return v;
        }

        private static (int, int, double) Png(Stream s)
        {
            var b = ReadBytes(s, 24); // signature, IHDR length+type, width, height
            if (b[1] != 'P' || b[2] != 'N' || b[3] != 'G') return (0, 0, 0);
            return (BigEndian(b, 16, 4), BigEndian(b, 20, 4), 0);
        }

        private static (int, int, double) Gif(Stream s)
        {
            var b = ReadBytes(s, 10);
            if (b[0] != 'G' || b[1] != 'I' || b[2] != 'F') return (0, 0, 0);
            return (b[6] | b[7] << 8, b[8] | b[9] << 8, 0);
        }

        private static (int, int, double) Bmp(Stream s)
        {
            var b = ReadBytes(s, 26);
            if (b[0] != 'B' || b[1] != 'M') return (0, 0, 0);
            return (Math.Abs(BitConverter.ToInt32(b, 18)), Math.Abs(BitConverter.ToInt32(b, 22)), 0);
        }

        /// <summary>Walks the JPEG segments to the first start-of-frame marker.</summary>
        private static (int, int, double) Jpeg(Stream s)
        {
            var b = ReadBytes(s, 2);
            if (b[0] != 0xFF || b[1] != 0xD8) return (0, 0, 0);
            while (true)
            {
                int marker = s.ReadByte();
                if (marker < 0) return (0, 0, 0);
                if (marker != 0xFF) continue;
                int type = s.ReadByte();
                while (type == 0xFF) type = s.ReadByte();
                if (type < 0 || type == 0xD9 || type == 0xDA) return (0, 0, 0);
                if (type == 0x01 || (type >= 0xD0 && type <= 0xD7)) continue;
                var len = ReadBytes(s, 2);
                int length = BigEndian(len, 0, 2);
                bool startOfFrame = type >= 0xC0 && type <= 0xCF && type != 0xC4 && type != 0xC8 && type != 0xCC;
                if (startOfFrame)
                {
                    var f = ReadBytes(s, 5); // precision, height, width
                    return (BigEndian(f, 3, 2), BigEndian(f, 1, 2), 0);
                }
                s.Seek(length - 2, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// moov/trak: the first track whose tkhd has a size gives width/height; its mdhd timescale
        /// and the sample count of stts give the frame rate.
        /// </summary>
        private static (int, int, double) Mp4(Stream s)
        {
            foreach (var (type, start, size) in Boxes(s, 0, s.Length))
            {
                if (type != "moov") continue;
                foreach (var (trakType, trakStart, trakSize) in Boxes(s, start, size))
                {
                    if (trakType != "trak") continue;
                    int width = 0, height = 0;
                    double fps = 0;
                    foreach (var (t, st, sz) in Boxes(s, trakStart, trakSize))
                    {
                        if (t == "tkhd")
                        {
                            s.Position = st;
                            var b = ReadBytes(s, (int)Math.Min(sz, 100));
                            int fields = b[0] == 1 ? 88 : 76; // offset of width; version 1 has 64-bit times
                            if (b.Length >= fields + 8)
                            {
                                width = BigEndian(b, fields, 4) >> 16;
                                height = BigEndian(b, fields + 4, 4) >> 16;
                            }
                        }
                        else if (t == "mdia")
                        {
                            fps = FrameRate(s, st, sz);
                        }
                    }
                    if (width > 0 && height > 0) return (width, height, fps);
                }
            }
            return (0, 0, 0);
        }

        private static double FrameRate(Stream s, long start, long size)
        {
            long timescale = 0, duration = 0, samples = 0;
            foreach (var (t, st, sz) in Boxes(s, start, size))
            {
                if (t == "mdhd")
                {
                    s.Position = st;
                    var b = ReadBytes(s, 32);
                    if (b[0] == 1) { timescale = (uint)BigEndian(b, 20, 4); duration = ((long)(uint)BigEndian(b, 24, 4) << 32) | (uint)BigEndian(b, 28, 4); }
                    else { timescale = (uint)BigEndian(b, 12, 4); duration = (uint)BigEndian(b, 16, 4); }
                }
                else if (t == "minf")
                {
                    foreach (var (t2, st2, sz2) in Boxes(s, st, sz))
                    {
                        if (t2 != "stbl") continue;
                        foreach (var (t3, st3, sz3) in Boxes(s, st2, sz2))
                        {
                            if (t3 != "stts") continue;
                            s.Position = st3;
                            var head = ReadBytes(s, 8);
                            int entries = Math.Min(BigEndian(head, 4, 4), 100000);
                            for (int i = 0; i < entries; i++) samples += (uint)BigEndian(ReadBytes(s, 8), 0, 4);
                        }
                    }
                }
            }
            return timescale > 0 && duration > 0 ? Math.Round(samples * (double)timescale / duration, 3) : 0;
        }

        /// <summary>The boxes directly inside [start, start+size): type, content start, content size.</summary>
        private static IEnumerable<(string, long, long)> Boxes(Stream s, long start, long size)
        {
            long at = start, end = Math.Min(start + size, s.Length);
            while (at + 8 <= end)
            {
                s.Position = at;
                var h = ReadBytes(s, 8);
                long boxSize = (uint)BigEndian(h, 0, 4);
                string type = Encoding.ASCII.GetString(h, 4, 4);
                long header = 8;
                if (boxSize == 1)
                {
                    var big = ReadBytes(s, 8);
                    boxSize = ((long)(uint)BigEndian(big, 0, 4) << 32) | (uint)BigEndian(big, 4, 4);
                    header = 16;
                }
                else if (boxSize == 0)
                {
                    boxSize = end - at;
                }
                if (boxSize < header) yield break;
                yield return (type, at + header, Math.Min(boxSize, end - at) - header);
                at += boxSize;
            }
        }
    }
}
