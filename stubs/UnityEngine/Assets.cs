// Stand-in for Unity's art assets: Sprite, AudioClip, Font, Material and Texture2D (with ImageConversion's
// EncodeToPNG). The art is missing: the engine makes blank ones with new and names them.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>
        /// This is a writable field here, whereas Unity's Sprite.rect is a read-only property.
        /// </summary>
        public Rect rect;
    }

    public class AudioClip : Object
    {
    }

    public class Font : Object
    {
    }

    public class Material : Object
    {
    }

    /// <summary>
    /// Size and pixels are internal fields here, whereas Unity's Texture2D exposes width and height
    /// as public properties.
    /// </summary>
    public class Texture2D : Object
    {
        // A blank texture: one clear pixel.
        internal int width = 1, height = 1;
        internal byte[] rgba = new byte[4];
    }

    public static class ImageConversion
    {
        // Encodes the texture's RGBA pixels as a PNG file, rows from the top.
        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int row = tex.height - 1; row >= 0; row--)
                {
                    z.WriteByte(0);
                    z.Write(tex.rgba, row * tex.width * 4, tex.width * 4);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)tex.width);
            BigEndian(header, 4, (uint)tex.height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            BigEndian(b, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            Buffer.BlockCopy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, data.Length + 8, ~crc);
            s.Write(b, 0, b.Length);
        }
    }
}
