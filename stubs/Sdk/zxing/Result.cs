// Stand-in for the old zxing port's Result: the text decoded from an image, with its format and points.
namespace com.google.zxing
{
    public sealed class Result
    {
        public string Text { get; private set; }
        public BarcodeFormat BarcodeFormat { get; private set; }
        public ResultPoint[] ResultPoints { get; private set; }

        public Result(string text, BarcodeFormat format, ResultPoint[] points)
        {
            Text = text;
            BarcodeFormat = format;
            ResultPoints = points;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
