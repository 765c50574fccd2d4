// Stand-in for the Unity engine's textures: sizes and pixels are kept; PNG encoding is real, images are not decoded.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public class Texture : Object
    {
        protected int widthField;
        protected int heightField;

        public FilterMode filterMode = FilterMode.Bilinear;
        public int anisoLevel = 1;

        public virtual int width
        {
            get { return widthField; }
            set { widthField = value; }
        }

        public virtual int height
        {
            get { return heightField; }
            set { heightField = value; }
        }
    }

    public sealed class RenderTexture : Texture
    {
        /// <summary>
        /// depth is not kept, unlike Unity's RenderTexture.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            widthField = width;
            heightField = height;
        }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        // The bytes given to LoadImage, handed back by the encoders while the pixels are untouched.
        byte[] loaded;

        public TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true)
        {
        }

        /// <summary>
        /// mipmap is ignored; Unity builds a mip chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            widthField = width;
            heightField = height;
            this.format = format;
        }

        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (data == null || !ReadSize(data, out w, out h))
            {
                // As the engine does with bytes it cannot read: an 8x8 image stands for the error.
                widthField = heightField = 8;
                pixels = null;
                loaded = null;
                return false;
            }
            // Only the size is read; the pixels stay blank until set, unlike Unity, which decodes
            // the image into them.
            widthField = w;
            heightField = h;
            pixels = null;
            loaded = data;
            return true;
        }

        // Size from a PNG IHDR or a JPEG start-of-frame header.
        static bool ReadSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return true;
            }
            if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte m = d[i + 1];
                    int len = (d[i + 2] << 8) | d[i + 3];
                    if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                    {
                        h = (d[i + 5] << 8) | d[i + 6];
                        w = (d[i + 7] << 8) | d[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }

        Color[] Pixels
        {
            get
            {
                if (pixels == null || pixels.Length != widthField * heightField)
                {
                    pixels = new Color[widthField * heightField];
                }
                return pixels;
            }
        }

        public Color[] GetPixels()
        {
            return (Color[])Pixels.Clone();
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] src = Pixels;
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = src[Mathf.Clamp(y + j, 0, heightField - 1) * widthField + Mathf.Clamp(x + i, 0, widthField - 1)];
                }
            }
            return block;
        }

        public Color GetPixel(int x, int y)
        {
            return Pixels[Mathf.Clamp(y, 0, heightField - 1) * widthField + Mathf.Clamp(x, 0, widthField - 1)];
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));
            loaded = null;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            Color[] dst = Pixels;
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    if (x + i >= 0 && x + i < widthField && y + j >= 0 && y + j < heightField)
                    {
                        dst[(y + j) * widthField + x + i] = colors[j * blockWidth + i];
                    }
                }
            }
            loaded = null;
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && x < widthField && y >= 0 && y < heightField)
            {
                Pixels[y * widthField + x] = color;
                loaded = null;
            }
        }

        /// <summary>
        /// Does nothing, as pixels live only in memory here, whereas Unity uploads them to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        public byte[] EncodeToPNG()
        {
            // Loaded PNG bytes come back unchanged while no pixel has been set, unlike Unity,
            // which always encodes the current pixels.
            return loaded != null && loaded[0] == 0x89 ? loaded : Png();
        }

        // No JPEG encoder: unchanged loaded bytes are given back, otherwise the pixels as PNG.
        public byte[] EncodeToJPG()
        {
            return EncodeToJPG(75);
        }

        public byte[] EncodeToJPG(int quality)
        {
            // quality is ignored.
            return loaded ?? Png();
        }

        byte[] Png()
        {
            Color[] src = Pixels;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + widthField * 4];
                for (int y = heightField - 1; y >= 0; y--)
                {
                    for (int x = 0; x < widthField; x++)
                    {
                        Color32 c = src[y * widthField + x];
                        row[1 + x * 4] = c.r;
                        row[2 + x * 4] = c.g;
                        row[3 + x * 4] = c.b;
                        row[4 + x * 4] = c.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            byte[] ihdr = new byte[13];
            WriteInt(ihdr, 0, widthField);
            WriteInt(ihdr, 4, heightField);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteInt(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static uint[] crcTable;

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = new byte[8];
            WriteInt(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            if (crcTable == null)
            {
                uint[] t = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    t[n] = c;
                }
                crcTable = t;
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = 4; i < 8; i++)
            {
                crc = crcTable[(crc ^ head[i]) & 0xFF] ^ (crc >> 8);
            }
            foreach (byte b in data)
            {
                crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            byte[] tail = new byte[4];
            WriteInt(tail, 0, (int)(crc ^ 0xFFFFFFFFu));
            s.Write(tail, 0, 4);
        }
    }
}

namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    // No camera is attached: devices is empty; a texture made anyway keeps its asked size and blank pixels.
    public sealed class WebCamTexture : Texture
    {
        Texture2D frame;

        /// <summary>
        /// deviceName is ignored.
        /// </summary>
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            widthField = requestedWidth;
            heightField = requestedHeight;
            frame = new Texture2D(requestedWidth, requestedHeight);
        }

        public static WebCamDevice[] devices
        {
            get { return new WebCamDevice[0]; }
        }

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            return frame.GetPixels(x, y, blockWidth, blockHeight);
        }
    }
}
