using com.google.zxing;

namespace com.google.zxing
{
	/// <summary> Callback which is invoked when a possible result point (significant
	/// point in the barcode image such as a corner) is found.
	/// 
	/// </summary>
	/// <seealso cref="com.google.zxing.DecodeHintType.NEED_RESULT_POINT_CALLBACK">
	/// </seealso>
	public interface ResultPointCallback{
		void foundPossibleResultPoint(ResultPoint point);
	}
}
