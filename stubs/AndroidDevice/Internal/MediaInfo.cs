// Not a Java class: what Android's BitmapFactory / ExifInterface / MediaMetadataRetriever / Movie
// would tell the plug-ins about a file, read here from the file's own bytes:
//   PNG (IHDR, chunk walk with CRCs to IEND), JPEG (SOF size, EXIF orientation/date/GPS, XMP GPano,
//   segment walk to the scan and its EOI), GIF (screen size, frame count and delays, block walk to
//   the trailer), BMP (header), WebP (VP8/VP8L/VP8X), MP4/MOV/3GP (mvhd duration/timescale/creation
//   time, tkhd size and rotation of the video track).
// A file that fails its walk is "corrupt": Valid = false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace AndroidDevice.Internal
{
    public sealed class MediaInfo
    {
        public bool Valid;
        public string Error;
        public string Format;          // "png", "jpeg", "gif", "bmp", "webp", "mp4"
        public bool IsVideo;
        public int Width = -1;
        public int Height = -1;
        /// <summary>Clockwise degrees the picture must be turned for display (EXIF or tkhd matrix).</summary>
        public int Orientation;
        /// <summary>Milliseconds since the Unix epoch, from EXIF DateTimeOriginal/DateTime or the mvhd creation time; 0 if none.</summary>
        public long DateTakenMs;
        public long DurationMs;        // videos: mvhd duration / timescale
        public double? Latitude;
        public double? Longitude;
        // GIF
        public int FrameCount;
        public List<int> FrameDelaysMs = new List<int>();
        // XMP GPano (photo sphere / surround shot)
        public bool HasGPano;
        public int FullPanoWidthPixels, FullPanoHeightPixels;
        public int CroppedAreaImageWidthPixels, CroppedAreaImageHeightPixels;
        public int CroppedAreaLeftPixels, CroppedAreaTopPixels;
        public string ProjectionType;

        public static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };
        public static readonly string[] VideoExtensions = { ".mp4", ".m4v", ".mov", ".3gp", ".3g2" };

        public static bool IsImagePath(string path)
        {
            return Array.IndexOf(ImageExtensions, Path.GetExtension(path ?? "").ToLowerInvariant()) >= 0;
        }

        public static bool IsVideoPath(string path)
        {
            return Array.IndexOf(VideoExtensions, Path.GetExtension(path ?? "").ToLowerInvariant()) >= 0;
        }

        public static bool IsMediaPath(string path)
        {
            return IsImagePath(path) || IsVideoPath(path);
        }

        public static string MimeTypeOf(string path)
        {
            switch (Path.GetExtension(path ?? "").ToLowerInvariant())
            {
                case ".jpg": case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".bmp": return "image/bmp";
                case ".webp": return "image/webp";
                case ".mp4": return "video/mp4";
                case ".m4v": return "video/x-m4v";
                case ".mov": return "video/quicktime";
                case ".3gp": return "video/3gpp";
                case ".3g2": return "video/3gpp2";
                case ".srt": return "application/x-subrip";
                default: return "application/octet-stream";
            }
        }

        public static MediaInfo ReadFile(string path)
        {
            try
            {
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var head = new byte[12];
                    int got = ReadFully(fs, head, 0, 12);
                    string t = got >= 8 ? Ascii(head, 4, 4) : "";
                    if (t == "ftyp" || t == "moov" || t == "mdat" || t == "wide" || t == "free")
                    {
                        fs.Position = 0;
                        return ReadMp4Stream(fs);
                    }
                }
                return Read(File.ReadAllBytes(path));
            }
            catch (Exception e)
            {
                return new MediaInfo { Valid = false, Error = e.GetType().Name + ": " + e.Message };
            }
        }

        /// <summary>Reads any supported format, recognised by its signature.</summary>
        public static MediaInfo Read(byte[] b)
        {
            var info = new MediaInfo();
            try
            {
                if (b == null || b.Length < 12) return info.Fail("too short");
                if (b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') ReadPng(b, info);
                else if (b[0] == 0xFF && b[1] == 0xD8) ReadJpeg(b, info);
                else if (b[0] == 'G' && b[1] == 'I' && b[2] == 'F') ReadGif(b, info);
                else if (b[0] == 'B' && b[1] == 'M') ReadBmp(b, info);
                else if (Ascii(b, 0, 4) == "RIFF" && Ascii(b, 8, 4) == "WEBP") ReadWebp(b, info);
                else if (Ascii(b, 4, 4) == "ftyp" || Ascii(b, 4, 4) == "moov" || Ascii(b, 4, 4) == "mdat" ||
                         Ascii(b, 4, 4) == "wide" || Ascii(b, 4, 4) == "free") ReadMp4(b, info);
                else info.Fail("unknown format");
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
            {
                info.Fail("truncated or malformed (" + e.GetType().Name + ")");
            }
            if (!info.Valid && info.Error == null) info.Error = "unreadable";
            return info;
        }

        private MediaInfo Fail(string why)
        {
            Valid = false;
            Error = why;
            return this;
        }

        // ---------------------------------------------------------------- helpers

        private static string Ascii(byte[] b, int at, int n)
        {
            if (at < 0 || at + n > b.Length) return "";
            return Encoding.ASCII.GetString(b, at, n);
        }

        private static uint BE32(byte[] b, int at) { return (uint)(b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]); }
        private static ulong BE64(byte[] b, int at) { return (ulong)BE32(b, at) << 32 | BE32(b, at + 4); }
        private static int BE16(byte[] b, int at) { return b[at] << 8 | b[at + 1]; }
        private static int LE16(byte[] b, int at) { return b[at] | b[at + 1] << 8; }
        private static int LE32(byte[] b, int at) { return b[at] | b[at + 1] << 8 | b[at + 2] << 16 | b[at + 3] << 24; }

        private static uint[] _crcTable;

        private static uint Crc32(byte[] b, int at, int n)
        {
            if (_crcTable == null)
            {
                var t = new uint[256];
                for (uint i = 0; i < 256; i++)
                {
                    uint c = i;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    t[i] = c;
                }
                _crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = at; i < at + n; i++) crc = _crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }

        // ---------------------------------------------------------------- PNG

        private static void ReadPng(byte[] b, MediaInfo info)
        {
            info.Format = "png";
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            for (int i = 0; i < 8; i++) if (b[i] != sig[i]) { info.Fail("bad PNG signature"); return; }
            int pos = 8;
            bool sawHeader = false, sawData = false;
            while (true)
            {
                if (pos + 12 > b.Length) { info.Fail("PNG truncated before IEND"); return; }
                int len = (int)BE32(b, pos);
                if (len < 0 || pos + 12 + len > b.Length) { info.Fail("PNG chunk runs past the end"); return; }
                string type = Ascii(b, pos + 4, 4);
                uint crc = BE32(b, pos + 8 + len);
                if (Crc32(b, pos + 4, len + 4) != crc) { info.Fail("PNG CRC mismatch in " + type); return; }
                if (!sawHeader)
                {
                    if (type != "IHDR" || len < 8) { info.Fail("PNG without IHDR"); return; }
                    info.Width = (int)BE32(b, pos + 8);
                    info.Height = (int)BE32(b, pos + 12);
                    sawHeader = true;
                }
                if (type == "IDAT") sawData = true;
                if (type == "IEND") break;
                pos += 12 + len;
            }
            // BitmapFactory inflates and decodes the IDAT data; here the chunks are only walked
            // and their CRCs compared, so a file whose compressed stream cannot be inflated but
            // whose checksums match still counts as Valid, with its size taken from IHDR.
            if (!sawData || info.Width <= 0 || info.Height <= 0) { info.Fail("PNG without image data"); return; }
            info.Valid = true;
        }

        // ---------------------------------------------------------------- JPEG

        private static void ReadJpeg(byte[] b, MediaInfo info)
        {
            info.Format = "jpeg";
            int pos = 2;
            bool sawFrame = false;
            while (true)
            {
                if (pos + 4 > b.Length) { info.Fail("JPEG truncated before the scan"); return; }
                if (b[pos] != 0xFF) { info.Fail("JPEG marker expected"); return; }
                int marker = b[pos + 1];
                if (marker == 0xFF) { pos++; continue; }           // fill byte
                if (marker == 0xD8 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0x01) { pos += 2; continue; }
                if (marker == 0xD9) { info.Fail("JPEG ends before its scan"); return; }
                int len = BE16(b, pos + 2);
                if (len < 2 || pos + 2 + len > b.Length) { info.Fail("JPEG segment runs past the end"); return; }
                int payload = pos + 4, plen = len - 2;
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    info.Height = BE16(b, payload + 1);
                    info.Width = BE16(b, payload + 3);
                    sawFrame = true;
                }
                else if (marker == 0xE1)
                {
                    if (plen > 6 && Ascii(b, payload, 6) == "Exif\0\0") ReadExif(b, payload + 6, plen - 6, info);
                    else if (plen > 29 && Ascii(b, payload, 28) == "http://ns.adobe.com/xap/1.0/")
                        ReadXmp(Encoding.UTF8.GetString(b, payload + 29, plen - 29), info);
                }
                else if (marker == 0xDA)
                {
                    // Start of scan: the entropy-coded data must end with an EOI marker.
                    int scanStart = pos + 2 + len;
                    int end = b.Length;
                    while (end > scanStart && b[end - 1] == 0x00) end--;   // tolerate zero padding
                    bool eoi = false;
                    for (int i = end - 2; i >= Math.Max(scanStart, end - 4096); i--)
                        if (b[i] == 0xFF && b[i + 1] == 0xD9) { eoi = true; break; }
                    if (!sawFrame || info.Width <= 0 || info.Height <= 0) { info.Fail("JPEG without a frame header"); return; }
                    // BitmapFactory decodes the entropy-coded scan; here the scan is not decoded
                    // at all, and only the last 4096 bytes before any zero padding are searched
                    // for an FF D9 pair, so damage inside the scan goes unnoticed as long as such
                    // a pair sits near the end.
                    if (!eoi || end - scanStart < 2) { info.Fail("JPEG scan data truncated (no EOI)"); return; }
                    info.Valid = true;
                    return;
                }
                pos += 2 + len;
            }
        }

        private static void ReadXmp(string xml, MediaInfo info)
        {
            Func<string, int?> num = name =>
            {
                var m = Regex.Match(xml, "GPano:" + name + "\\s*=\\s*\"(-?\\d+)\"");
                if (!m.Success) m = Regex.Match(xml, "<GPano:" + name + ">\\s*(-?\\d+)\\s*<");
                return m.Success ? int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : (int?)null;
            };
            var pm = Regex.Match(xml, "GPano:ProjectionType\\s*=\\s*\"([^\"]*)\"");
            if (!pm.Success) pm = Regex.Match(xml, "<GPano:ProjectionType>\\s*([^<]*?)\\s*<");
            var fw = num("FullPanoWidthPixels");
            var fh = num("FullPanoHeightPixels");
            if (fw == null || fh == null) return;
            info.HasGPano = true;
            info.ProjectionType = pm.Success ? pm.Groups[1].Value : null;
            info.FullPanoWidthPixels = fw.Value;
            info.FullPanoHeightPixels = fh.Value;
            info.CroppedAreaImageWidthPixels = num("CroppedAreaImageWidthPixels") ?? fw.Value;
            info.CroppedAreaImageHeightPixels = num("CroppedAreaImageHeightPixels") ?? fh.Value;
            info.CroppedAreaLeftPixels = num("CroppedAreaLeftPixels") ?? 0;
            info.CroppedAreaTopPixels = num("CroppedAreaTopPixels") ?? 0;
        }

        private static void ReadExif(byte[] b, int tiff, int n, MediaInfo info)
        {
            if (n < 8) return;
            bool le = b[tiff] == 'I';
            Func<int, int> u16 = at => le ? LE16(b, tiff + at) : BE16(b, tiff + at);
            Func<int, uint> u32 = at => le ? (uint)LE32(b, tiff + at) : BE32(b, tiff + at);
            Func<int, string> ascii = at => Ascii(b, tiff + at, 19);
            int ifd0 = (int)u32(4);
            int exifIfd = -1, gpsIfd = -1;
            string dateTime = null, dateOriginal = null;
            string latRef = null, lonRef = null;
            double? lat = null, lon = null;

            Func<int, Dictionary<int, int>> readIfd = at =>
            {
                var tags = new Dictionary<int, int>();   // tag -> offset of its entry
                if (at <= 0 || at + 2 > n) return tags;
                int count = u16(at);
                for (int i = 0; i < count; i++)
                {
                    int e = at + 2 + i * 12;
                    if (e + 12 > n) break;
                    tags[u16(e)] = e;
                }
                return tags;
            };
            Func<int, int> valueOffset = e => (int)u32(e + 8);
            Func<int, double> rational3 = e =>
            {
                int off = valueOffset(e);
                double r = 0;
                for (int k = 0; k < 3; k++)
                {
                    double num = u32(off + k * 8), den = u32(off + k * 8 + 4);
                    if (den != 0) r += num / den / Math.Pow(60, k);
                }
                return r;
            };

            var t0 = readIfd(ifd0);
            int entry;
            if (t0.TryGetValue(0x0112, out entry))
            {
                // ExifInterface reports the raw orientation tag, 1 to 8, mirrored values included;
                // here only 3, 6 and 8 become a turn, while 1 and the mirrored values 2, 4, 5 and
                // 7 all give 0, so both the mirroring and any turn that comes with it are lost.
                switch (u16(entry + 8))
                {
                    case 3: info.Orientation = 180; break;
                    case 6: info.Orientation = 90; break;
                    case 8: info.Orientation = 270; break;
                    default: info.Orientation = 0; break;
                }
            }
            if (t0.TryGetValue(0x0132, out entry)) dateTime = ascii(valueOffset(entry));
            if (t0.TryGetValue(0x8769, out entry)) exifIfd = valueOffset(entry);
            if (t0.TryGetValue(0x8825, out entry)) gpsIfd = valueOffset(entry);
            var te = readIfd(exifIfd);
            if (te.TryGetValue(0x9003, out entry)) dateOriginal = ascii(valueOffset(entry));
            var tg = readIfd(gpsIfd);
            if (tg.TryGetValue(1, out entry)) latRef = ((char)b[tiff + entry + 8]).ToString();
            if (tg.TryGetValue(2, out entry)) lat = rational3(entry);
            if (tg.TryGetValue(3, out entry)) lonRef = ((char)b[tiff + entry + 8]).ToString();
            if (tg.TryGetValue(4, out entry)) lon = rational3(entry);
            if (lat != null && lon != null)
            {
                info.Latitude = latRef == "S" ? -lat.Value : lat.Value;
                info.Longitude = lonRef == "W" ? -lon.Value : lon.Value;
            }
            DateTime dt;
            foreach (var s in new[] { dateOriginal, dateTime })
            {
                if (s != null && DateTime.TryParseExact(s.TrimEnd('\0'), "yyyy:MM:dd HH:mm:ss", CultureInfo.InvariantCulture,
                        DateTimeStyles.AssumeLocal, out dt))
                {
                    info.DateTakenMs = new DateTimeOffset(dt).ToUnixTimeMilliseconds();
                    break;
                }
            }
        }

        // ---------------------------------------------------------------- GIF

        private static void ReadGif(byte[] b, MediaInfo info)
        {
            info.Format = "gif";
            string sig = Ascii(b, 0, 6);
            if (sig != "GIF87a" && sig != "GIF89a") { info.Fail("bad GIF signature"); return; }
            info.Width = LE16(b, 6);
            info.Height = LE16(b, 8);
            int packed = b[10];
            int pos = 13;
            if ((packed & 0x80) != 0) pos += 3 * (1 << ((packed & 7) + 1));
            int pendingDelay = -1;
            while (true)
            {
                if (pos >= b.Length) { info.Fail("GIF truncated before its trailer"); return; }
                int block = b[pos];
                if (block == 0x3B) break;
                if (block == 0x21)
                {
                    int label = b[pos + 1];
                    pos += 2;
                    if (label == 0xF9 && b[pos] >= 4) pendingDelay = LE16(b, pos + 2) * 10;
                    pos = SkipSubBlocks(b, pos);
                }
                else if (block == 0x2C)
                {
                    int lpacked = b[pos + 9];
                    pos += 10;
                    if ((lpacked & 0x80) != 0) pos += 3 * (1 << ((lpacked & 7) + 1));
                    pos += 1;                                   // LZW minimum code size
                    pos = SkipSubBlocks(b, pos);
                    info.FrameCount++;
                    // Like Android's decoders, a delay under 20 ms plays as 100 ms.
                    info.FrameDelaysMs.Add(pendingDelay < 20 ? 100 : pendingDelay);
                    pendingDelay = -1;
                }
                else { info.Fail("GIF block 0x" + block.ToString("X2") + " unknown"); return; }
            }
            if (info.FrameCount == 0 || info.Width <= 0 || info.Height <= 0) { info.Fail("GIF without frames"); return; }
            info.DurationMs = 0;
            foreach (var d in info.FrameDelaysMs) info.DurationMs += d;
            info.Valid = true;
        }

        private static int SkipSubBlocks(byte[] b, int pos)
        {
            while (true)
            {
                int size = b[pos];
                pos += 1;
                if (size == 0) return pos;
                pos += size;
                if (pos > b.Length) throw new IndexOutOfRangeException();
            }
        }

        // ---------------------------------------------------------------- BMP

        private static void ReadBmp(byte[] b, MediaInfo info)
        {
            info.Format = "bmp";
            if (b.Length < 26) { info.Fail("BMP header truncated"); return; }
            int dataOffset = LE32(b, 10);
            int dib = LE32(b, 14);
            if (dib == 12) { info.Width = LE16(b, 18); info.Height = LE16(b, 20); }
            else { info.Width = LE32(b, 18); info.Height = Math.Abs(LE32(b, 22)); }
            // BitmapFactory decodes the pixel rows; here only the header fields are read, so a BMP
            // cut short anywhere past its pixel-data offset still counts as Valid.
            if (dataOffset <= 14 || dataOffset >= b.Length || info.Width <= 0 || info.Height <= 0) { info.Fail("BMP header inconsistent"); return; }
            info.Valid = true;
        }

        // ---------------------------------------------------------------- WebP

        private static void ReadWebp(byte[] b, MediaInfo info)
        {
            info.Format = "webp";
            int riff = LE32(b, 4);
            if (riff + 8 > b.Length) { info.Fail("WebP truncated"); return; }
            string chunk = Ascii(b, 12, 4);
            int p = 20;
            if (chunk == "VP8 ")
            {
                if (b[p + 3] != 0x9D || b[p + 4] != 0x01 || b[p + 5] != 0x2A) { info.Fail("VP8 start code missing"); return; }
                info.Width = LE16(b, p + 6) & 0x3FFF;
                info.Height = LE16(b, p + 8) & 0x3FFF;
            }
            else if (chunk == "VP8L")
            {
                if (b[p] != 0x2F) { info.Fail("VP8L signature missing"); return; }
                uint bits = (uint)LE32(b, p + 1);
                info.Width = (int)(bits & 0x3FFF) + 1;
                info.Height = (int)((bits >> 14) & 0x3FFF) + 1;
            }
            else if (chunk == "VP8X")
            {
                info.Width = (b[p + 4] | b[p + 5] << 8 | b[p + 6] << 16) + 1;
                info.Height = (b[p + 7] | b[p + 8] << 8 | b[p + 9] << 16) + 1;
            }
            else { info.Fail("WebP chunk " + chunk + " unknown"); return; }
            // BitmapFactory decodes the VP8 or VP8L bitstream; here only the size fields of the
            // first chunk are read, and for VP8X the canvas size is taken without looking at the
            // image chunks that follow, so Valid means no more than a positive width and height.
            info.Valid = info.Width > 0 && info.Height > 0;
        }

        // ---------------------------------------------------------------- MP4 / MOV

        private static readonly HashSet<string> Containers = new HashSet<string> { "moov", "trak", "mdia", "minf", "stbl", "edts", "udta" };

        private sealed class Mp4State
        {
            public bool SawMvhd;
            public long Timescale;
            public long Duration;
            public long Creation;
            public int TrackW, TrackH, TrackRot;
            public string Handler;
            public List<int[]> Tracks = new List<int[]>();   // {w, h, rotation, isVideo}
        }

        private static void ReadMp4(byte[] b, MediaInfo info)
        {
            info.Format = "mp4";
            info.IsVideo = true;
            var st = new Mp4State();
            WalkBoxes(b, 0, b.Length, st, 0);
            FinishMp4(st, info);
        }

        private static void FinishMp4(Mp4State st, MediaInfo info)
        {
            if (!st.SawMvhd || st.Timescale <= 0) { info.Fail("MP4 without a movie header (moov/mvhd)"); return; }
            info.DurationMs = (long)Math.Round(st.Duration * 1000.0 / st.Timescale);
            if (st.Creation > 0)
            {
                var epoch1904 = new DateTimeOffset(1904, 1, 1, 0, 0, 0, TimeSpan.Zero);
                info.DateTakenMs = epoch1904.AddSeconds(st.Creation).ToUnixTimeMilliseconds();
            }
            int[] video = null;
            foreach (var t in st.Tracks) if (t[3] == 1 && video == null) video = t;
            if (video == null) foreach (var t in st.Tracks) if (t[0] > 0 && t[1] > 0 && video == null) video = t;
            if (video != null)
            {
                info.Width = video[0];
                info.Height = video[1];
                info.Orientation = video[2];
            }
            info.Valid = true;
        }

        private static int ReadFully(Stream s, byte[] buf, int at, int n)
        {
            int total = 0;
            while (total < n)
            {
                int r = s.Read(buf, at + total, n - total);
                if (r <= 0) break;
                total += r;
            }
            return total;
        }

        private static bool Skip(Stream s, long n)
        {
            if (s.CanSeek)
            {
                if (s.Position + n > s.Length) return false;
                s.Seek(n, SeekOrigin.Current);
                return true;
            }
            var buf = new byte[64 * 1024];
            while (n > 0)
            {
                int r = s.Read(buf, 0, (int)Math.Min(buf.Length, n));
                if (r <= 0) return false;
                n -= r;
            }
            return true;
        }

        /// <summary>
        /// MP4/MOV read as a stream of top-level boxes: only the movie box (moov) is loaded; the media
        /// data (mdat) is skipped, so a large file or a network stream is never held in memory.
        /// </summary>
        public static MediaInfo ReadMp4Stream(Stream s)
        {
            var info = new MediaInfo { Format = "mp4", IsVideo = true };
            var st = new Mp4State();
            try
            {
                var head = new byte[16];
                while (true)
                {
                    int got = ReadFully(s, head, 0, 8);
                    if (got == 0) break;
                    if (got < 8) throw new ArgumentException("box header truncated");
                    long size = BE32(head, 0);
                    string type = Ascii(head, 4, 4);
                    int header = 8;
                    if (size == 1)
                    {
                        if (ReadFully(s, head, 8, 8) < 8) throw new ArgumentException("box header truncated");
                        size = (long)BE64(head, 8);
                        header = 16;
                    }
                    if (size == 0)
                    {
                        if (type == "moov") { var rest = new MemoryStream(); s.CopyTo(rest); var mb = rest.ToArray(); WalkBoxes(mb, 0, mb.Length, st, 1); }
                        break;
                    }
                    if (size < header) throw new ArgumentException("bad box size");
                    long body = size - header;
                    if (type == "moov")
                    {
                        if (body > 256L * 1024 * 1024) throw new ArgumentException("moov too large");
                        var mb = new byte[body];
                        if (ReadFully(s, mb, 0, (int)body) < body) throw new ArgumentException("moov truncated");
                        WalkBoxes(mb, 0, mb.Length, st, 1);
                    }
                    else if (!Skip(s, body))
                    {
                        if (type == "mdat") break;
                        throw new ArgumentException("box " + type + " runs past the end");
                    }
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException || e is IOException)
            {
                return info.Fail("MP4 malformed: " + e.Message);
            }
            FinishMp4(st, info);
            return info;
        }

        private static void WalkBoxes(byte[] b, int start, int end, Mp4State st, int depth)
        {
            int pos = start;
            while (pos + 8 <= end)
            {
                long size = BE32(b, pos);
                string type = Ascii(b, pos + 4, 4);
                int header = 8;
                if (size == 1) { size = (long)BE64(b, pos + 8); header = 16; }
                else if (size == 0) size = end - pos;
                if (size < header) throw new ArgumentException("bad box size");
                long boxEnd = pos + size;
                if (boxEnd > end)
                {
                    // A box cut short: only tolerated for the media data, which is never read here.
                    if (type == "mdat") return;
                    throw new ArgumentException("box " + type + " runs past the end");
                }
                int payload = pos + header;
                if (type == "trak")
                {
                    st.TrackW = 0; st.TrackH = 0; st.TrackRot = 0; st.Handler = null;
                    WalkBoxes(b, payload, (int)boxEnd, st, depth + 1);
                    st.Tracks.Add(new[] { st.TrackW, st.TrackH, st.TrackRot, st.Handler == "vide" ? 1 : 0 });
                }
                else if (Containers.Contains(type)) WalkBoxes(b, payload, (int)boxEnd, st, depth + 1);
                else if (type == "mvhd")
                {
                    int v = b[payload];
                    if (v == 1)
                    {
                        st.Creation = (long)BE64(b, payload + 4);
                        st.Timescale = BE32(b, payload + 20);
                        st.Duration = (long)BE64(b, payload + 24);
                    }
                    else
                    {
                        st.Creation = BE32(b, payload + 4);
                        st.Timescale = BE32(b, payload + 12);
                        st.Duration = BE32(b, payload + 16);
                    }
                    st.SawMvhd = true;
                }
                else if (type == "tkhd")
                {
                    int v = b[payload];
                    int m = payload + (v == 1 ? 52 : 40);          // the 3x3 matrix
                    int a = (int)BE32(b, m), bb = (int)BE32(b, m + 4);
                    int wh = m + 36;
                    st.TrackW = (int)(BE32(b, wh) >> 16);
                    st.TrackH = (int)(BE32(b, wh + 4) >> 16);
                    if (a == 0 && bb == 0x10000) st.TrackRot = 90;
                    else if (a == 0 && bb == unchecked((int)0xFFFF0000)) st.TrackRot = 270;
                    else if (a == unchecked((int)0xFFFF0000) && bb == 0) st.TrackRot = 180;
                    else st.TrackRot = 0;
                }
                else if (type == "hdlr")
                {
                    st.Handler = Ascii(b, payload + 8, 4);
                }
                pos = (int)boxEnd;
            }
        }
    }
}
