// Stand-in for UnityEngine.Texture2D (Unity engine): an image of RGBA pixels. A new texture is opaque white;
// EncodeToPNG writes a real PNG of the pixels. LoadImage takes a PNG's or JPEG's size from its header and leaves
// the pixels blank, as images are not drawn.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;

        /// <summary>A blank placeholder texture (2 x 2).</summary>
        public Texture2D() : this(BlankSize, BlankSize)
        {
        }

        public Texture2D(int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("Texture2D: width and height must be above zero.");
            }
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = new Color32(255, 255, 255, 255);
            }
        }

        /// <summary>Resizes the texture to the PNG or JPEG image in data; false, texture unchanged, when data is
        /// neither.</summary>
        public bool LoadImage(byte[] data)
        {
            int width = 0, height = 0;
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            else if (data != null && data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                // JPEG: walk the segments to the start of frame (SOF0 to SOF15 but DHT, JPG and DAC).
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (data[i + 5] << 8) | data[i + 6];
                        width = (data[i + 7] << 8) | data[i + 8];
                        break;
                    }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            if (width <= 0 || height <= 0)
            {
                return false;
            }
            m_Width = width;
            m_Height = height;
            m_Pixels = null;
            return true;
        }

        /// <summary>The pixels as a PNG file (8-bit RGBA, rows from the top as PNG wants; Unity's rows run from
        /// the bottom).</summary>
        public byte[] EncodeToPNG()
        {
            if (m_Pixels == null)
            {
                // Made without a constructor (a blank asset): take the blank size.
                m_Pixels = new Color32[m_Width * m_Height];
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

            byte[] ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, (uint)m_Width);
            WriteBigEndian(ihdr, 4, (uint)m_Height);
            ihdr[8] = 8;    // bit depth
            ihdr[9] = 6;    // colour type: RGBA
            ihdr[10] = 0;   // deflate
            ihdr[11] = 0;   // adaptive filtering
            ihdr[12] = 0;   // no interlace
            WriteChunk(png, "IHDR", ihdr);

            MemoryStream compressed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + m_Width * 4];
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    row[0] = 0; // filter: none
                    for (int x = 0; x < m_Width; x++)
                    {
                        Color32 c = m_Pixels[y * m_Width + x];
                        int o = 1 + x * 4;
                        row[o] = c.r;
                        row[o + 1] = c.g;
                        row[o + 2] = c.b;
                        row[o + 3] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            WriteChunk(png, "IDAT", compressed.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] header = new byte[8];
            WriteBigEndian(header, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
            {
                header[4 + i] = (byte)type[i];
            }
            s.Write(header, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = Crc32(header, 4, 4, 0xFFFFFFFFu);
            crc = Crc32(data, 0, data.Length, crc) ^ 0xFFFFFFFFu;
            byte[] tail = new byte[4];
            WriteBigEndian(tail, 0, crc);
            s.Write(tail, 0, 4);
        }

        private static void WriteBigEndian(byte[] b, int offset, uint v)
        {
            b[offset] = (byte)(v >> 24);
            b[offset + 1] = (byte)(v >> 16);
            b[offset + 2] = (byte)(v >> 8);
            b[offset + 3] = (byte)v;
        }

        private static uint[] s_CrcTable;

        private static uint Crc32(byte[] data, int offset, int count, uint crc)
        {
            if (s_CrcTable == null)
            {
                uint[] table = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    table[n] = c;
                }
                s_CrcTable = table;
            }
            for (int i = offset; i < offset + count; i++)
            {
                crc = s_CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
    }
}
