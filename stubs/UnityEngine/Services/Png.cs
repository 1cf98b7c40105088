// Part of the UnityEngine stand-in: a minimal PNG codec (8-bit, non-interlaced) for Texture2D.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class Png
    {
        private static readonly byte[] _signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] _crcTable;

        // rgba holds 4 bytes per pixel, rows from the top.
        public static byte[] Encode(int width, int height, byte[] rgba)
        {
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                {
                    zlib.WriteByte(0);
                    zlib.Write(rgba, y * width * 4, width * 4);
                }
            }
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            var png = new MemoryStream();
            png.Write(_signature, 0, 8);
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        // Returns 4 bytes per pixel, rows from the top, or null when the data is not a PNG this codec reads.
        public static byte[] Decode(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 8 || !data.AsSpan(0, 8).SequenceEqual(_signature)) return null;
            int channels = 0;
            var idat = new MemoryStream();
            int pos = 8;
            while (pos + 8 <= data.Length)
            {
                int length = ReadInt(data, pos);
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                int start = pos + 8;
                if (length < 0 || start + length > data.Length) return null;
                if (type == "IHDR")
                {
                    width = ReadInt(data, start);
                    height = ReadInt(data, start + 4);
                    int colorType = data[start + 9];
                    // Palette images (color type 3) give no channels, so Decode returns null for
                    // them, while Unity's LoadImage reads them.
                    channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 4 ? 2 : colorType == 6 ? 4 : 0;
                    if (data[start + 8] != 8 || data[start + 12] != 0) channels = 0;
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, start, length);
                }
                else if (type == "IEND")
                {
                    break;
                }
                pos = start + length + 4;
            }
            if (channels == 0 || width <= 0 || height <= 0) return null;
            int stride = width * channels;
            var rows = new byte[height * stride];
            try
            {
                using (var zlib = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress))
                {
                    var prior = new byte[stride];
                    var line = new byte[stride];
                    for (int y = 0; y < height; y++)
                    {
                        int filter = zlib.ReadByte();
                        zlib.ReadExactly(line, 0, stride);
                        Unfilter(filter, line, prior, channels);
                        Buffer.BlockCopy(line, 0, rows, y * stride, stride);
                        Buffer.BlockCopy(line, 0, prior, 0, stride);
                    }
                }
            }
            catch (Exception e) when (e is InvalidDataException || e is EndOfStreamException)
            {
                return null;
            }
            var rgba = new byte[width * height * 4];
            for (int i = 0; i < width * height; i++)
            {
                int s = i * channels;
                bool gray = channels < 3;
                rgba[i * 4] = rows[s];
                rgba[i * 4 + 1] = gray ? rows[s] : rows[s + 1];
                rgba[i * 4 + 2] = gray ? rows[s] : rows[s + 2];
                rgba[i * 4 + 3] = channels == 2 ? rows[s + 1] : channels == 4 ? rows[s + 3] : (byte)255;
            }
            return rgba;
        }

        private static void Unfilter(int filter, byte[] line, byte[] prior, int bpp)
        {
            for (int i = 0; i < line.Length; i++)
            {
                int a = i >= bpp ? line[i - bpp] : 0;
                int b = prior[i];
                int c = i >= bpp ? prior[i - bpp] : 0;
                int add;
                switch (filter)
                {
                    case 1: add = a; break;
                    case 2: add = b; break;
                    case 3: add = (a + b) / 2; break;
                    case 4: add = Paeth(a, b, c); break;
                    case 0: add = 0; break;
                    default: throw new InvalidDataException("bad PNG filter");
                }
                line[i] = (byte)(line[i] + add);
            }
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            var head = new byte[8];
            WriteInt(head, 0, body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            s.Write(head, 0, 8);
            s.Write(body, 0, body.Length);
            uint crc = Crc(0xFFFFFFFF, head, 4, 4);
            crc = Crc(crc, body, 0, body.Length) ^ 0xFFFFFFFF;
            var tail = new byte[4];
            WriteInt(tail, 0, (int)crc);
            s.Write(tail, 0, 4);
        }

        private static uint Crc(uint crc, byte[] buffer, int offset, int count)
        {
            if (_crcTable == null)
            {
                var table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                    table[n] = c;
                }
                _crcTable = table;
            }
            for (int i = offset; i < offset + count; i++) crc = _crcTable[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8);
            return crc;
        }

        private static int ReadInt(byte[] b, int i)
        {
            return (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];
        }

        private static void WriteInt(byte[] b, int i, int v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }
    }
}
