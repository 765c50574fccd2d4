// Stand-in for the old zxing port's QRCodeReader: decodes a QR symbol through ZXing.Net (same methods as com.google.zxing.Reader).
using System.Collections;
using System.Collections.Generic;

namespace com.google.zxing.qrcode
{
    public class QRCodeReader
    {
        public Result decode(BinaryBitmap image)
        {
            return decode(image, null);
        }

        // Hints of the old port are not read; ZXing.Net tries hard. Null when no QR code is found.
        public Result decode(BinaryBitmap image, Hashtable hints)
        {
            var options = new Dictionary<ZXing.DecodeHintType, object> { { ZXing.DecodeHintType.TRY_HARDER, true } };
            ZXing.Result found = new ZXing.QrCode.QRCodeReader().decode(image.Bitmap, options);
            if (found == null) return null;
            ZXing.ResultPoint[] points = found.ResultPoints ?? new ZXing.ResultPoint[0];
            ResultPoint[] mine = new ResultPoint[points.Length];
            for (int i = 0; i < points.Length; i++) mine[i] = new ResultPoint(points[i].X, points[i].Y);
            return new Result(found.Text, BarcodeFormat.QR_CODE, mine);
        }
    }
}
