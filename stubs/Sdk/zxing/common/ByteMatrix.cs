// Stand-in for the old zxing port's ByteMatrix: an encoded symbol as a grid of grey bytes (0 dark, -1 i.e. 255 light).
namespace com.google.zxing.common
{
    public sealed class ByteMatrix
    {
        readonly sbyte[][] mRows;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public ByteMatrix(int width, int height)
        {
            Width = width;
            Height = height;
            mRows = new sbyte[height][];
            for (int y = 0; y < height; y++) mRows[y] = new sbyte[width];
        }

        public sbyte get_Renamed(int x, int y)
        {
            return mRows[y][x];
        }

        public void set_Renamed(int x, int y, sbyte value)
        {
            mRows[y][x] = value;
        }
    }
}
