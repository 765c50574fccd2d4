// Stand-in for the old zxing port's QRCodeWriter: encodes text as a QR symbol through ZXing.Net (same methods as com.google.zxing.Writer).
using System.Collections;
using com.google.zxing.common;

namespace com.google.zxing.qrcode
{
    public class QRCodeWriter
    {
        public ByteMatrix encode(string contents, BarcodeFormat format, int width, int height)
        {
            return encode(contents, format, width, height, null);
        }

        // Hints of the old port are not read; ZXing.Net's defaults apply.
        public ByteMatrix encode(string contents, BarcodeFormat format, int width, int height, Hashtable hints)
        {
            ZXing.Common.BitMatrix bits = new ZXing.QrCode.QRCodeWriter().encode(contents, format.Format, width, height);
            ByteMatrix matrix = new ByteMatrix(bits.Width, bits.Height);
            for (int y = 0; y < bits.Height; y++)
            {
                for (int x = 0; x < bits.Width; x++)
                {
                    matrix.set_Renamed(x, y, bits[x, y] ? (sbyte)0 : (sbyte)-1);
                }
            }
            return matrix;
        }
    }
}
