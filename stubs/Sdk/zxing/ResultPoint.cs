// Stand-in for the old zxing port's ResultPoint: a point of interest found in a decoded image.
namespace com.google.zxing
{
    public class ResultPoint
    {
        public float X { get; private set; }
        public float Y { get; private set; }

        public ResultPoint(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
