// Stand-in for the old zxing port's BarcodeFormat: the symbologies this project makes and reads (QR codes).
namespace com.google.zxing
{
    public sealed class BarcodeFormat
    {
        public static readonly BarcodeFormat QR_CODE = new BarcodeFormat("QR_CODE", ZXing.BarcodeFormat.QR_CODE);

        internal readonly ZXing.BarcodeFormat Format;

        public string Name { get; private set; }

        BarcodeFormat(string name, ZXing.BarcodeFormat format)
        {
            Name = name;
            Format = format;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
