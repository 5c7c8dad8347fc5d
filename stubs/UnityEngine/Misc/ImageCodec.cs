// Stand-in for the Unity engine's image codecs (UnityEngine.ImageConversionModule): the PNG and JPEG
// reading behind Texture2D.LoadImage and the JPEG writing behind Texture2D.EncodeToJPG.
//
// Decodes PNG (all colour types and bit depths, interlaced too) and baseline/extended sequential JPEG
// (Huffman, 1 or 3 components, any sampling factors, restart markers). Progressive and arithmetic JPEGs
// give their size only. Encodes baseline JPEG, 4:4:4, with the standard tables scaled by quality.
// Pixels are RGBA32 with the bottom row first, as Texture2D keeps them.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>
    /// TryDecode checks the leading magic bytes and passes PNG data to the nested Png decoder and
    /// JPEG data to JpegDecoder; if one of the caught exceptions follows a header with a positive
    /// size, that size is kept and rgba stays null. PNG decoding inflates the joined IDAT chunks,
    /// unfilters each row against the previous one and writes rows flipped. JPEG decoding reads
    /// tables marker by marker, decodes scans into per-component planes, then colour-converts.
    /// EncodeJpeg writes headers and the Huffman bit stream to separate streams and joins them;
    /// ZigZag and CosTable serve decoding and encoding alike.
    /// </summary>
    internal static class ImageCodec
    {
        internal static bool IsPng(byte[] d)
        {
            return d != null && d.Length >= 8 && d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47 &&
                   d[4] == 0x0D && d[5] == 0x0A && d[6] == 0x1A && d[7] == 0x0A;
        }

        internal static bool IsJpeg(byte[] d)
        {
            return d != null && d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8 && d[2] == 0xFF;
        }

        /// <summary>
        /// True if the bytes are a PNG or JPEG whose size could be read; rgba is null when the size is
        /// known but the pixels could not be decoded.
        /// </summary>
        internal static bool TryDecode(byte[] data, out int width, out int height, out byte[] rgba)
        {
            width = height = 0;
            rgba = null;
            try
            {
                if (IsPng(data)) return Png.Decode(data, out width, out height, out rgba);
                if (IsJpeg(data)) return new JpegDecoder(data).Decode(out width, out height, out rgba);
            }
            catch (Exception e) when (e is InvalidDataException || e is IndexOutOfRangeException || e is ArgumentException || e is EndOfStreamException)
            {
                // A header that reads but a body that doesn't: keep the size if we have it.
                if (width > 0 && height > 0) { rgba = null; return true; }
            }
            return false;
        }

        // ================================ PNG ================================

        private static class Png
        {
            private static int BE32(byte[] d, int o) { return (d[o] << 24) | (d[o + 1] << 16) | (d[o + 2] << 8) | d[o + 3]; }

            public static bool Decode(byte[] d, out int width, out int height, out byte[] rgba)
            {
                width = height = 0;
                rgba = null;
                int pos = 8, depth = 0, ctype = 0, interlace = 0;
                byte[] palette = null, trns = null;
                var idat = new MemoryStream();
                bool haveHeader = false;
                while (pos + 8 <= d.Length)
                {
                    int len = BE32(d, pos);
                    string type = System.Text.Encoding.ASCII.GetString(d, pos + 4, 4);
                    int body = pos + 8;
                    if (len < 0 || body + len > d.Length) break;
                    switch (type)
                    {
                        case "IHDR":
                            width = BE32(d, body); height = BE32(d, body + 4);
                            depth = d[body + 8]; ctype = d[body + 9]; interlace = d[body + 12];
                            haveHeader = width > 0 && height > 0;
                            break;
                        case "PLTE": palette = new byte[len]; Array.Copy(d, body, palette, 0, len); break;
                        case "tRNS": trns = new byte[len]; Array.Copy(d, body, trns, 0, len); break;
                        case "IDAT": idat.Write(d, body, len); break;
                    }
                    pos = body + len + 4;
                    if (type == "IEND") break;
                }
                if (!haveHeader) return false;
                int channels;
                switch (ctype)
                {
                    case 0: channels = 1; break;
                    case 2: channels = 3; break;
                    case 3: channels = 1; break;
                    case 4: channels = 2; break;
                    case 6: channels = 4; break;
                    default: return true; // size only
                }
                byte[] raw;
                idat.Position = 0;
                using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                using (var ms = new MemoryStream())
                {
                    z.CopyTo(ms);
                    raw = ms.ToArray();
                }
                int bitsPP = channels * depth;
                int bpp = Math.Max(1, bitsPP / 8);
                var outPx = new byte[checked(width * height * 4)];
                int rp = 0;
                int[] sx = { 0, 4, 0, 2, 0, 1, 0 }, sy = { 0, 0, 4, 0, 2, 0, 1 }, dx = { 8, 8, 4, 4, 2, 2, 1 }, dy = { 8, 8, 8, 4, 4, 2, 2 };
                int passes = interlace == 1 ? 7 : 1;
                for (int p = 0; p < passes; p++)
                {
                    int ox = interlace == 1 ? sx[p] : 0, oy = interlace == 1 ? sy[p] : 0;
                    int stx = interlace == 1 ? dx[p] : 1, sty = interlace == 1 ? dy[p] : 1;
                    int pw = (width - ox + stx - 1) / stx, ph = (height - oy + sty - 1) / sty;
                    if (pw <= 0 || ph <= 0) continue;
                    int stride = (pw * bitsPP + 7) / 8;
                    var prev = new byte[stride];
                    var cur = new byte[stride];
                    for (int row = 0; row < ph; row++)
                    {
                        int filter = raw[rp++];
                        Array.Copy(raw, rp, cur, 0, stride);
                        rp += stride;
                        Unfilter(filter, cur, prev, bpp);
                        int y = oy + row * sty;
                        for (int col = 0; col < pw; col++)
                        {
                            int x = ox + col * stx;
                            int o = ((height - 1 - y) * width + x) * 4;
                            Pixel(cur, col, ctype, depth, channels, palette, trns, outPx, o);
                        }
                        var t = prev; prev = cur; cur = t;
                    }
                }
                rgba = outPx;
                return true;
            }

            private static void Unfilter(int f, byte[] cur, byte[] prev, int bpp)
            {
                for (int i = 0; i < cur.Length; i++)
                {
                    int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
                    int v;
                    switch (f)
                    {
                        case 0: continue;
                        case 1: v = a; break;
                        case 2: v = b; break;
                        case 3: v = (a + b) >> 1; break;
                        case 4:
                        {
                            int pp = a + b - c, pa = Math.Abs(pp - a), pb = Math.Abs(pp - b), pc = Math.Abs(pp - c);
                            v = pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
                            break;
                        }
                        default: throw new InvalidDataException("bad PNG filter " + f);
                    }
                    cur[i] = (byte)(cur[i] + v);
                }
            }

            private static int Sample(byte[] row, int index, int depth)
            {
                switch (depth)
                {
                    case 8: return row[index];
                    case 16: return (row[index * 2] << 8) | row[index * 2 + 1];
                    default:
                    {
                        int bit = index * depth;
                        return (row[bit >> 3] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1);
                    }
                }
            }

            private static byte To8(int v, int depth)
            {
                switch (depth)
                {
                    case 16: return (byte)(v >> 8);
                    case 8: return (byte)v;
                    default: return (byte)(v * 255 / ((1 << depth) - 1));
                }
            }

            private static void Pixel(byte[] row, int col, int ctype, int depth, int channels, byte[] pal, byte[] trns, byte[] o, int oi)
            {
                int b = col * channels;
                switch (ctype)
                {
                    case 0:
                    {
                        int g = Sample(row, b, depth);
                        byte g8 = To8(g, depth);
                        o[oi] = o[oi + 1] = o[oi + 2] = g8;
                        o[oi + 3] = (byte)(trns != null && trns.Length >= 2 && g == ((trns[0] << 8) | trns[1]) ? 0 : 255);
                        break;
                    }
                    case 2:
                    {
                        int r = Sample(row, b, depth), g = Sample(row, b + 1, depth), bl = Sample(row, b + 2, depth);
                        o[oi] = To8(r, depth); o[oi + 1] = To8(g, depth); o[oi + 2] = To8(bl, depth);
                        bool clear = trns != null && trns.Length >= 6 && r == ((trns[0] << 8) | trns[1]) &&
                                     g == ((trns[2] << 8) | trns[3]) && bl == ((trns[4] << 8) | trns[5]);
                        o[oi + 3] = (byte)(clear ? 0 : 255);
                        break;
                    }
                    case 3:
                    {
                        int i = Sample(row, b, depth);
                        if (pal != null && i * 3 + 2 < pal.Length) { o[oi] = pal[i * 3]; o[oi + 1] = pal[i * 3 + 1]; o[oi + 2] = pal[i * 3 + 2]; }
                        o[oi + 3] = trns != null && i < trns.Length ? trns[i] : (byte)255;
                        break;
                    }
                    case 4:
                        o[oi] = o[oi + 1] = o[oi + 2] = To8(Sample(row, b, depth), depth);
                        o[oi + 3] = To8(Sample(row, b + 1, depth), depth);
                        break;
                    case 6:
                        for (int c = 0; c < 4; c++) o[oi + c] = To8(Sample(row, b + c, depth), depth);
                        break;
                }
            }
        }

        // ================================ JPEG ================================

        private static readonly int[] ZigZag =
        {
            0, 1, 8, 16, 9, 2, 3, 10, 17, 24, 32, 25, 18, 11, 4, 5, 12, 19, 26, 33, 40, 48, 41, 34, 27, 20, 13, 6, 7, 14, 21,
            28, 35, 42, 49, 56, 57, 50, 43, 36, 29, 22, 15, 23, 30, 37, 44, 51, 58, 59, 52, 45, 38, 31, 39, 46, 53, 60, 61,
            54, 47, 55, 62, 63,
        };

        // cos((2x+1) u pi / 16) * C(u), for the separable DCT/IDCT.
        private static readonly float[,] CosTable = BuildCos();

        private static float[,] BuildCos()
        {
            var t = new float[8, 8];
            for (int x = 0; x < 8; x++)
                for (int u = 0; u < 8; u++)
                    t[x, u] = (float)((u == 0 ? Math.Sqrt(0.125) : 0.5) * Math.Cos((2 * x + 1) * u * Math.PI / 16));
            return t;
        }

        private sealed class Huffman
        {
            // code lengths 1..16: maxcode / valptr / mincode, as in the JPEG spec (F.2.2.3)
            public readonly int[] MaxCode = new int[18], ValPtr = new int[17], MinCode = new int[17];
            public byte[] Values;

            public Huffman(byte[] counts, byte[] values)
            {
                Values = values;
                int code = 0, k = 0;
                for (int l = 1; l <= 16; l++)
                {
                    ValPtr[l] = k;
                    MinCode[l] = code;
                    code += counts[l - 1];
                    k += counts[l - 1];
                    MaxCode[l] = counts[l - 1] > 0 ? code - 1 : -1;
                    code <<= 1;
                }
                MaxCode[17] = int.MaxValue;
            }
        }

        private sealed class JpegDecoder
        {
            private readonly byte[] _d;
            private int _pos;
            private readonly int[][] _q = new int[4][];
            private readonly Huffman[] _dc = new Huffman[4], _ac = new Huffman[4];
            private int _restartInterval;
            private int _width, _height;
            private bool _progressive, _supported = true;
            private Component[] _comps;
            private int _hMax, _vMax, _mcusX, _mcusY;
            private bool _adobeRgb;

            private sealed class Component
            {
                public int Id, H, V, Tq, Td, Ta, Pred;
                public int BlocksW, BlocksH; // padded to whole MCUs
                public byte[] Data;          // BlocksW*8 x BlocksH*8 samples
            }

            public JpegDecoder(byte[] d) { _d = d; }

            private int U16(int o) { return (_d[o] << 8) | _d[o + 1]; }

            public bool Decode(out int width, out int height, out byte[] rgba)
            {
                width = height = 0;
                rgba = null;
                _pos = 2;
                bool frame = false;
                while (_pos + 4 <= _d.Length)
                {
                    if (_d[_pos] != 0xFF) { _pos++; continue; }
                    int marker = _d[_pos + 1];
                    if (marker == 0xFF) { _pos++; continue; }
                    _pos += 2;
                    if (marker == 0xD8 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0x01) continue;
                    if (marker == 0xD9) break;
                    int len = U16(_pos);
                    int seg = _pos + 2, end = _pos + len;
                    if (end > _d.Length) { if (!frame) return false; break; }
                    switch (marker)
                    {
                        case 0xDB: ReadDqt(seg, end); break;
                        case 0xC4: ReadDht(seg, end); break;
                        case 0xDD: _restartInterval = U16(seg); break;
                        case 0xEE:
                            if (len >= 12 && _d[seg] == 'A' && _d[seg + 1] == 'd' && _d[seg + 2] == 'o') _adobeRgb = _d[seg + 11] == 0;
                            break;
                        case 0xC0: case 0xC1: case 0xC2: case 0xC3: case 0xC5: case 0xC6: case 0xC7:
                        case 0xC9: case 0xCA: case 0xCB: case 0xCD: case 0xCE: case 0xCF:
                            ReadSof(seg);
                            frame = true;
                            width = _width; height = _height;
                            if (marker != 0xC0 && marker != 0xC1) _supported = false;
                            _progressive = marker == 0xC2;
                            if (!_supported) return width > 0 && height > 0;
                            break;
                        case 0xDA:
                            if (!frame) return false;
                            _pos = end;
                            ReadScan(seg);
                            continue;
                    }
                    _pos = end;
                }
                if (!frame || _width <= 0 || _height <= 0) return false;
                if (_progressive || !_supported) return true;
                rgba = ToRgba();
                return true;
            }

            private void ReadDqt(int p, int end)
            {
                while (p < end)
                {
                    int pq = _d[p] >> 4, tq = _d[p] & 15;
                    p++;
                    var q = new int[64];
                    for (int k = 0; k < 64; k++)
                    {
                        q[ZigZag[k]] = pq == 0 ? _d[p + k] : U16(p + 2 * k);
                    }
                    p += pq == 0 ? 64 : 128;
                    _q[tq & 3] = q;
                }
            }

            private void ReadDht(int p, int end)
            {
                while (p < end)
                {
                    int tc = _d[p] >> 4, th = _d[p] & 15;
                    var counts = new byte[16];
                    Array.Copy(_d, p + 1, counts, 0, 16);
                    int n = 0;
                    foreach (var c in counts) n += c;
                    var vals = new byte[n];
                    Array.Copy(_d, p + 17, vals, 0, n);
                    p += 17 + n;
                    var h = new Huffman(counts, vals);
                    if (tc == 0) _dc[th & 3] = h; else _ac[th & 3] = h;
                }
            }

            private void ReadSof(int p)
            {
                int precision = _d[p];
                _height = U16(p + 1);
                _width = U16(p + 3);
                int n = _d[p + 5];
                if (precision != 8 || (n != 1 && n != 3)) _supported = false;
                _comps = new Component[n];
                _hMax = _vMax = 1;
                for (int i = 0; i < n; i++)
                {
                    int o = p + 6 + i * 3;
                    _comps[i] = new Component { Id = _d[o], H = Math.Max(1, _d[o + 1] >> 4), V = Math.Max(1, _d[o + 1] & 15), Tq = _d[o + 2] & 3 };
                    _hMax = Math.Max(_hMax, _comps[i].H);
                    _vMax = Math.Max(_vMax, _comps[i].V);
                }
                _mcusX = (_width + 8 * _hMax - 1) / (8 * _hMax);
                _mcusY = (_height + 8 * _vMax - 1) / (8 * _vMax);
                foreach (var c in _comps)
                {
                    c.BlocksW = _mcusX * c.H;
                    c.BlocksH = _mcusY * c.V;
                    if (_supported) c.Data = new byte[checked(c.BlocksW * 8 * c.BlocksH * 8)];
                }
            }

            // ---- entropy-coded data ----
            private int _bitBuf, _bitCount;
            private bool _hitMarker;

            private int ReadBit()
            {
                if (_bitCount == 0)
                {
                    int b = 0;
                    if (!_hitMarker && _pos < _d.Length)
                    {
                        b = _d[_pos];
                        if (b == 0xFF)
                        {
                            int next = _pos + 1 < _d.Length ? _d[_pos + 1] : 0;
                            if (next == 0) _pos += 2;
                            else { _hitMarker = true; b = 0; }
                        }
                        else _pos++;
                    }
                    _bitBuf = b;
                    _bitCount = 8;
                }
                _bitCount--;
                return (_bitBuf >> _bitCount) & 1;
            }

            private int Receive(int n)
            {
                int v = 0;
                for (int i = 0; i < n; i++) v = (v << 1) | ReadBit();
                return v;
            }

            private static int Extend(int v, int t) { return v < (1 << (t - 1)) ? v - (1 << t) + 1 : v; }

            private int DecodeHuff(Huffman h)
            {
                if (h == null) throw new InvalidDataException("missing Huffman table");
                int code = ReadBit(), l = 1;
                while (code > h.MaxCode[l])
                {
                    code = (code << 1) | ReadBit();
                    if (++l > 16) throw new InvalidDataException("bad Huffman code");
                }
                return h.Values[h.ValPtr[l] + code - h.MinCode[l]];
            }

            private void ReadScan(int p)
            {
                int n = _d[p];
                var scomps = new Component[n];
                for (int i = 0; i < n; i++)
                {
                    int id = _d[p + 1 + i * 2], t = _d[p + 2 + i * 2];
                    foreach (var c in _comps)
                        if (c.Id == id) { scomps[i] = c; c.Td = t >> 4; c.Ta = t & 15; }
                    if (scomps[i] == null) throw new InvalidDataException("scan names an unknown component");
                }
                foreach (var c in scomps) c.Pred = 0;
                _bitCount = 0;
                _hitMarker = false;
                var block = new int[64];
                int total, perRow;
                bool single = n == 1;
                if (single)
                {
                    var c = scomps[0];
                    perRow = (int)Math.Ceiling(Math.Ceiling(_width * (double)c.H / _hMax) / 8);
                    int rows = (int)Math.Ceiling(Math.Ceiling(_height * (double)c.V / _vMax) / 8);
                    total = perRow * rows;
                }
                else
                {
                    perRow = _mcusX;
                    total = _mcusX * _mcusY;
                }
                for (int m = 0; m < total; m++)
                {
                    if (_restartInterval > 0 && m > 0 && m % _restartInterval == 0) Restart(scomps);
                    if (single)
                    {
                        DecodeBlock(scomps[0], block, m % perRow, m / perRow);
                    }
                    else
                    {
                        int mx = m % perRow, my = m / perRow;
                        foreach (var c in scomps)
                            for (int v = 0; v < c.V; v++)
                                for (int h = 0; h < c.H; h++)
                                    DecodeBlock(c, block, mx * c.H + h, my * c.V + v);
                    }
                }
                // skip to the next marker
                while (_pos + 1 < _d.Length && !(_d[_pos] == 0xFF && _d[_pos + 1] != 0 && !(_d[_pos + 1] >= 0xD0 && _d[_pos + 1] <= 0xD7)))
                    _pos++;
            }

            private void Restart(Component[] scomps)
            {
                _bitCount = 0;
                _hitMarker = false;
                while (_pos + 1 < _d.Length && !(_d[_pos] == 0xFF && _d[_pos + 1] >= 0xD0 && _d[_pos + 1] <= 0xD7)) _pos++;
                _pos += 2;
                foreach (var c in scomps) c.Pred = 0;
            }

            private void DecodeBlock(Component c, int[] zz, int bx, int by)
            {
                Array.Clear(zz, 0, 64);
                int t = DecodeHuff(_dc[c.Td]);
                int diff = t == 0 ? 0 : Extend(Receive(t), t);
                c.Pred += diff;
                zz[0] = c.Pred;
                for (int k = 1; k < 64;)
                {
                    int rs = DecodeHuff(_ac[c.Ta]);
                    int r = rs >> 4, s = rs & 15;
                    if (s == 0)
                    {
                        if (r == 15) { k += 16; continue; }
                        break;
                    }
                    k += r;
                    if (k > 63) break;
                    zz[ZigZag[k]] = Extend(Receive(s), s);
                    k++;
                }
                if (bx >= c.BlocksW || by >= c.BlocksH) return;
                var q = _q[c.Tq] ?? throw new InvalidDataException("missing quantisation table");
                // dequantise + 2D IDCT (separable)
                var tmp = new float[64];
                for (int i = 0; i < 64; i++) tmp[i] = zz[i] * q[i];
                var rows = new float[64];
                for (int y = 0; y < 8; y++)
                    for (int x = 0; x < 8; x++)
                    {
                        float s = 0;
                        for (int u = 0; u < 8; u++) s += CosTable[x, u] * tmp[y * 8 + u];
                        rows[y * 8 + x] = s;
                    }
                int stride = c.BlocksW * 8;
                for (int x = 0; x < 8; x++)
                    for (int y = 0; y < 8; y++)
                    {
                        float s = 0;
                        for (int v = 0; v < 8; v++) s += CosTable[y, v] * rows[v * 8 + x];
                        int val = (int)Math.Round(s + 128);
                        c.Data[(by * 8 + y) * stride + bx * 8 + x] = (byte)(val < 0 ? 0 : val > 255 ? 255 : val);
                    }
            }

            private byte[] ToRgba()
            {
                var o = new byte[checked(_width * _height * 4)];
                for (int y = 0; y < _height; y++)
                {
                    int orow = (_height - 1 - y) * _width;
                    for (int x = 0; x < _width; x++)
                    {
                        int oi = (orow + x) * 4;
                        if (_comps.Length == 1)
                        {
                            o[oi] = o[oi + 1] = o[oi + 2] = Clamp(At(_comps[0], x, y));
                        }
                        else
                        {
                            float Y = At(_comps[0], x, y), cb = At(_comps[1], x, y), cr = At(_comps[2], x, y);
                            if (_adobeRgb) { o[oi] = Clamp(Y); o[oi + 1] = Clamp(cb); o[oi + 2] = Clamp(cr); }
                            else
                            {
                                o[oi] = Clamp(Y + 1.402f * (cr - 128));
                                o[oi + 1] = Clamp(Y - 0.344136f * (cb - 128) - 0.714136f * (cr - 128));
                                o[oi + 2] = Clamp(Y + 1.772f * (cb - 128));
                            }
                        }
                        o[oi + 3] = 255;
                    }
                }
                return o;
            }

            // Full-resolution components are read directly; subsampled ones are interpolated linearly
            // between sample centres (libjpeg's "fancy" upsampling for 2x).
            private float At(Component c, int x, int y)
            {
                int stride = c.BlocksW * 8;
                if (c.H == _hMax && c.V == _vMax) return c.Data[y * stride + x];
                int cw = (_width * c.H + _hMax - 1) / _hMax, ch = (_height * c.V + _vMax - 1) / _vMax;
                float fx = (x + 0.5f) * c.H / _hMax - 0.5f, fy = (y + 0.5f) * c.V / _vMax - 0.5f;
                int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
                float ax = fx - x0, ay = fy - y0;
                int xa = Math.Clamp(x0, 0, cw - 1), xb = Math.Clamp(x0 + 1, 0, cw - 1);
                int ya = Math.Clamp(y0, 0, ch - 1), yb = Math.Clamp(y0 + 1, 0, ch - 1);
                float top = c.Data[ya * stride + xa] * (1 - ax) + c.Data[ya * stride + xb] * ax;
                float bot = c.Data[yb * stride + xa] * (1 - ax) + c.Data[yb * stride + xb] * ax;
                return top * (1 - ay) + bot * ay;
            }

            private static byte Clamp(float v) { int i = (int)Math.Round(v); return (byte)(i < 0 ? 0 : i > 255 ? 255 : i); }
        }

        // ---- JPEG encoder ----

        private static readonly byte[] StdLumQ =
        {
            16, 11, 10, 16, 24, 40, 51, 61, 12, 12, 14, 19, 26, 58, 60, 55, 14, 13, 16, 24, 40, 57, 69, 56, 14, 17, 22, 29, 51, 87, 80, 62,
            18, 22, 37, 56, 68, 109, 103, 77, 24, 35, 55, 64, 81, 104, 113, 92, 49, 64, 78, 87, 103, 121, 120, 101, 72, 92, 95, 98, 112, 100, 103, 99,
        };

        private static readonly byte[] StdChrQ =
        {
            17, 18, 24, 47, 99, 99, 99, 99, 18, 21, 26, 66, 99, 99, 99, 99, 24, 26, 56, 99, 99, 99, 99, 99, 47, 66, 99, 99, 99, 99, 99, 99,
            99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99, 99,
        };

        private static readonly byte[] DcLumBits = { 0, 1, 5, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0, 0 };
        private static readonly byte[] DcLumVal = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        private static readonly byte[] DcChrBits = { 0, 3, 1, 1, 1, 1, 1, 1, 1, 1, 1, 0, 0, 0, 0, 0 };
        private static readonly byte[] DcChrVal = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
        private static readonly byte[] AcLumBits = { 0, 2, 1, 3, 3, 2, 4, 3, 5, 5, 4, 4, 0, 0, 1, 0x7d };
        private static readonly byte[] AcLumVal =
        {
            0x01, 0x02, 0x03, 0x00, 0x04, 0x11, 0x05, 0x12, 0x21, 0x31, 0x41, 0x06, 0x13, 0x51, 0x61, 0x07, 0x22, 0x71, 0x14, 0x32, 0x81, 0x91, 0xa1, 0x08,
            0x23, 0x42, 0xb1, 0xc1, 0x15, 0x52, 0xd1, 0xf0, 0x24, 0x33, 0x62, 0x72, 0x82, 0x09, 0x0a, 0x16, 0x17, 0x18, 0x19, 0x1a, 0x25, 0x26, 0x27, 0x28,
            0x29, 0x2a, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58, 0x59,
            0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x83, 0x84, 0x85, 0x86, 0x87, 0x88, 0x89,
            0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4, 0xb5, 0xb6,
            0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda, 0xe1, 0xe2,
            0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf1, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa,
        };
        private static readonly byte[] AcChrBits = { 0, 2, 1, 2, 4, 4, 3, 4, 7, 5, 4, 4, 0, 1, 2, 0x77 };
        private static readonly byte[] AcChrVal =
        {
            0x00, 0x01, 0x02, 0x03, 0x11, 0x04, 0x05, 0x21, 0x31, 0x06, 0x12, 0x41, 0x51, 0x07, 0x61, 0x71, 0x13, 0x22, 0x32, 0x81, 0x08, 0x14, 0x42, 0x91,
            0xa1, 0xb1, 0xc1, 0x09, 0x23, 0x33, 0x52, 0xf0, 0x15, 0x62, 0x72, 0xd1, 0x0a, 0x16, 0x24, 0x34, 0xe1, 0x25, 0xf1, 0x17, 0x18, 0x19, 0x1a, 0x26,
            0x27, 0x28, 0x29, 0x2a, 0x35, 0x36, 0x37, 0x38, 0x39, 0x3a, 0x43, 0x44, 0x45, 0x46, 0x47, 0x48, 0x49, 0x4a, 0x53, 0x54, 0x55, 0x56, 0x57, 0x58,
            0x59, 0x5a, 0x63, 0x64, 0x65, 0x66, 0x67, 0x68, 0x69, 0x6a, 0x73, 0x74, 0x75, 0x76, 0x77, 0x78, 0x79, 0x7a, 0x82, 0x83, 0x84, 0x85, 0x86, 0x87,
            0x88, 0x89, 0x8a, 0x92, 0x93, 0x94, 0x95, 0x96, 0x97, 0x98, 0x99, 0x9a, 0xa2, 0xa3, 0xa4, 0xa5, 0xa6, 0xa7, 0xa8, 0xa9, 0xaa, 0xb2, 0xb3, 0xb4,
            0xb5, 0xb6, 0xb7, 0xb8, 0xb9, 0xba, 0xc2, 0xc3, 0xc4, 0xc5, 0xc6, 0xc7, 0xc8, 0xc9, 0xca, 0xd2, 0xd3, 0xd4, 0xd5, 0xd6, 0xd7, 0xd8, 0xd9, 0xda,
            0xe2, 0xe3, 0xe4, 0xe5, 0xe6, 0xe7, 0xe8, 0xe9, 0xea, 0xf2, 0xf3, 0xf4, 0xf5, 0xf6, 0xf7, 0xf8, 0xf9, 0xfa,
        };

        // (code, length) per symbol from a bits/values pair
        private static void BuildCodes(byte[] bits, byte[] vals, int[] code, int[] size)
        {
            int c = 0, k = 0;
            for (int l = 1; l <= 16; l++)
            {
                for (int i = 0; i < bits[l - 1]; i++) { code[vals[k]] = c; size[vals[k]] = l; c++; k++; }
                c <<= 1;
            }
        }

        private sealed class BitWriter
        {
            public readonly MemoryStream Out = new MemoryStream();
            private int _buf, _n;

            public void Write(int code, int len)
            {
                for (int i = len - 1; i >= 0; i--)
                {
                    _buf = (_buf << 1) | ((code >> i) & 1);
                    if (++_n == 8)
                    {
                        Out.WriteByte((byte)_buf);
                        if (_buf == 0xFF) Out.WriteByte(0);
                        _buf = 0; _n = 0;
                    }
                }
            }

            public void Flush()
            {
                while (_n != 0) Write(1, 1);
            }
        }

        internal static byte[] EncodeJpeg(byte[] rgba, int width, int height, int quality)
        {
            int scale = quality < 50 ? 5000 / quality : 200 - quality * 2;
            var ql = new int[64];
            var qc = new int[64];
            for (int i = 0; i < 64; i++)
            {
                ql[i] = Math.Clamp((StdLumQ[i] * scale + 50) / 100, 1, 255);
                qc[i] = Math.Clamp((StdChrQ[i] * scale + 50) / 100, 1, 255);
            }
            var head = new MemoryStream();
            void Marker(int m) { head.WriteByte(0xFF); head.WriteByte((byte)m); }
            void U16(int v) { head.WriteByte((byte)(v >> 8)); head.WriteByte((byte)v); }
            Marker(0xD8);
            Marker(0xE0); U16(16); head.Write(new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 }, 0, 14);
            Marker(0xDB); U16(2 + 65 * 2);
            head.WriteByte(0); for (int k = 0; k < 64; k++) head.WriteByte((byte)ql[ZigZag[k]]);
            head.WriteByte(1); for (int k = 0; k < 64; k++) head.WriteByte((byte)qc[ZigZag[k]]);
            Marker(0xC0); U16(17); head.WriteByte(8); U16(height); U16(width); head.WriteByte(3);
            for (int c = 0; c < 3; c++) { head.WriteByte((byte)(c + 1)); head.WriteByte(0x11); head.WriteByte((byte)(c == 0 ? 0 : 1)); }
            void Dht(int cls, int id, byte[] bits, byte[] vals)
            {
                Marker(0xC4); U16(2 + 17 + vals.Length); head.WriteByte((byte)((cls << 4) | id));
                head.Write(bits, 0, 16); head.Write(vals, 0, vals.Length);
            }
            Dht(0, 0, DcLumBits, DcLumVal); Dht(1, 0, AcLumBits, AcLumVal);
            Dht(0, 1, DcChrBits, DcChrVal); Dht(1, 1, AcChrBits, AcChrVal);
            Marker(0xDA); U16(12); head.WriteByte(3);
            for (int c = 0; c < 3; c++) { head.WriteByte((byte)(c + 1)); head.WriteByte((byte)(c == 0 ? 0x00 : 0x11)); }
            head.WriteByte(0); head.WriteByte(63); head.WriteByte(0);

            var dcCode = new int[2][]; var dcSize = new int[2][]; var acCode = new int[2][]; var acSize = new int[2][];
            for (int t = 0; t < 2; t++) { dcCode[t] = new int[256]; dcSize[t] = new int[256]; acCode[t] = new int[256]; acSize[t] = new int[256]; }
            BuildCodes(DcLumBits, DcLumVal, dcCode[0], dcSize[0]); BuildCodes(AcLumBits, AcLumVal, acCode[0], acSize[0]);
            BuildCodes(DcChrBits, DcChrVal, dcCode[1], dcSize[1]); BuildCodes(AcChrBits, AcChrVal, acCode[1], acSize[1]);

            var bw = new BitWriter();
            var pred = new int[3];
            var blk = new float[3][];
            for (int c = 0; c < 3; c++) blk[c] = new float[64];
            var tmp = new float[64];
            var coef = new int[64];
            for (int by = 0; by < height; by += 8)
                for (int bx = 0; bx < width; bx += 8)
                {
                    for (int y = 0; y < 8; y++)
                        for (int x = 0; x < 8; x++)
                        {
                            int sx = Math.Min(bx + x, width - 1), sy = Math.Min(by + y, height - 1);
                            int i = ((height - 1 - sy) * width + sx) * 4; // top row first in the file
                            float r = rgba[i], g = rgba[i + 1], b = rgba[i + 2];
                            blk[0][y * 8 + x] = 0.299f * r + 0.587f * g + 0.114f * b - 128;
                            blk[1][y * 8 + x] = -0.168736f * r - 0.331264f * g + 0.5f * b;
                            blk[2][y * 8 + x] = 0.5f * r - 0.418688f * g - 0.081312f * b;
                        }
                    for (int c = 0; c < 3; c++)
                    {
                        var s = blk[c];
                        var q = c == 0 ? ql : qc;
                        for (int v = 0; v < 8; v++)
                            for (int u = 0; u < 8; u++)
                            {
                                float a = 0;
                                for (int x = 0; x < 8; x++) a += CosTable[x, u] * s[v * 8 + x];
                                tmp[v * 8 + u] = a;
                            }
                        for (int u = 0; u < 8; u++)
                            for (int v = 0; v < 8; v++)
                            {
                                float a = 0;
                                for (int y = 0; y < 8; y++) a += CosTable[y, v] * tmp[y * 8 + u];
                                coef[v * 8 + u] = (int)Math.Round(a / q[v * 8 + u]);
                            }
                        int t = c == 0 ? 0 : 1;
                        int diff = coef[0] - pred[c];
                        pred[c] = coef[0];
                        int cat = Category(diff);
                        bw.Write(dcCode[t][cat], dcSize[t][cat]);
                        if (cat > 0) bw.Write(diff < 0 ? diff + (1 << cat) - 1 : diff, cat);
                        int run = 0;
                        for (int k = 1; k < 64; k++)
                        {
                            int val = coef[ZigZag[k]];
                            if (val == 0) { run++; continue; }
                            while (run > 15) { bw.Write(acCode[t][0xF0], acSize[t][0xF0]); run -= 16; }
                            int ac = Category(val);
                            int sym = (run << 4) | ac;
                            bw.Write(acCode[t][sym], acSize[t][sym]);
                            bw.Write(val < 0 ? val + (1 << ac) - 1 : val, ac);
                            run = 0;
                        }
                        if (run > 0) bw.Write(acCode[t][0], acSize[t][0]);
                    }
                }
            bw.Flush();
            bw.Out.WriteByte(0xFF); bw.Out.WriteByte(0xD9);
            var res = new byte[head.Length + bw.Out.Length];
            head.ToArray().CopyTo(res, 0);
            bw.Out.ToArray().CopyTo(res, (int)head.Length);
            return res;
        }

        private static int Category(int v)
        {
            v = Math.Abs(v);
            int n = 0;
            while (v > 0) { n++; v >>= 1; }
            return n;
        }
    }
}
