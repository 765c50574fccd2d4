// Stand-in for the old zxing port's BinaryBitmap: an image to decode, made from engine pixels and handed on to ZXing.Net.
using UnityEngine;

namespace com.google.zxing
{
    public sealed class BinaryBitmap
    {
        internal readonly ZXing.BinaryBitmap Bitmap;

        public int Width { get; private set; }
        public int Height { get; private set; }

        // pixels as Texture2D/WebCamTexture.GetPixels give them: rows from the bottom up.
        public BinaryBitmap(Color[] pixels, int width, int height)
        {
            Width = width;
            Height = height;
            byte[] luminance = new byte[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    float l = 0.299f * c.r + 0.587f * c.g + 0.114f * c.b;
                    luminance[(height - 1 - y) * width + x] = (byte)Mathf.Clamp(Mathf.RoundToInt(l * 255f), 0, 255);
                }
            }
            var source = new ZXing.RGBLuminanceSource(luminance, width, height, ZXing.RGBLuminanceSource.BitmapFormat.Gray8);
            Bitmap = new ZXing.BinaryBitmap(new ZXing.Common.HybridBinarizer(source));
        }
    }
}
