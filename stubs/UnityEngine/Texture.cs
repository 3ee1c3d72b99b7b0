// Stand-in for the Unity engine: textures. Nothing is drawn, so a render texture stays blank;
// Texture2D keeps its pixels and EncodeToPNG writes a real PNG file's bytes.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored in this stub, while Unity uses it to choose the bits of
        /// the depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// The target being rendered to; a camera with a target texture sets it while its
        /// OnPostRender runs.
        /// </summary>
        public static RenderTexture active { get; set; }
    }

    public class Texture2D : Texture
    {
        // RGBA bytes, rows from the bottom up as in Unity.
        byte[] m_Pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        /// <summary>
        /// The format and mipmap arguments are ignored in this stub, so every texture keeps four
        /// bytes per pixel, unlike Unity, which stores pixels in the format given.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// Copies the rectangle of the active render target, which is blank as nothing is drawn.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < m_Height; y++)
            {
                int start = ((destY + y) * m_Width + destX) * 4;
                int count = Math.Min((int)source.width, m_Width - destX) * 4;
                Array.Clear(m_Pixels, start, count);
            }
        }

        /// <summary>
        /// Apply does nothing in this stub, while Unity uploads the changed pixels to the graphics
        /// card.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            MemoryStream header = new MemoryStream();
            WriteInt(header, m_Width);
            WriteInt(header, m_Height);
            header.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
            WriteChunk(png, "IHDR", header.ToArray());

            MemoryStream data = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = m_Height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    zlib.Write(m_Pixels, y * m_Width * 4, m_Width * 4);
                }
            }
            WriteChunk(png, "IDAT", data.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(Stream stream, int value)
        {
            stream.WriteByte((byte)(value >> 24));
            stream.WriteByte((byte)(value >> 16));
            stream.WriteByte((byte)(value >> 8));
            stream.WriteByte((byte)value);
        }

        static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            WriteInt(stream, data.Length);
            stream.Write(typeBytes, 0, 4);
            stream.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            crc = Crc(crc, typeBytes);
            crc = Crc(crc, data);
            WriteInt(stream, (int)(crc ^ 0xFFFFFFFF));
        }

        static uint Crc(uint crc, byte[] bytes)
        {
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            return crc;
        }
    }
}
