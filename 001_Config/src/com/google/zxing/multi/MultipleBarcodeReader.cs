using com.google.zxing;

namespace com.google.zxing.multi
{
	
	/// <summary> Implementation of this interface attempt to read several barcodes from one image.
	/// 
	/// </summary>
	public interface MultipleBarcodeReader
	{
		/// <summary> Locates and decodes barcodes in some format within an image.
		/// 
		/// </summary>
		/// <param name="image">image to decode
		/// </param>
		/// <returns> strings, each of which is the result of a successful decoding
		/// </returns>
		/// <throws>  NotFoundException if no potential barcodes are found </throws>
		/// <summary>   * @throws ChecksumException if a potential barcode is found but does not pass its checksum
		/// </summary>
		/// <throws>  FormatException if a potential barcode is found but format is invalid </throws>
		Result[] decodeMultiple(BinaryBitmap image);
		
		/// <summary> Locates and decodes barcodes in some format within an image. This method also accepts
		/// hints, each possibly associated to some data, which may help the implementation decode.
		/// 
		/// </summary>
		/// <param name="image">image to decode
		/// </param>
		/// <returns> strings, each of which is the result of a successful decoding
		/// </returns>
		/// <throws>  NotFoundException if no potential barcodes are found </throws>
		/// <summary>   * @throws ChecksumException if a potential barcode is found but does not pass its checksum
		/// </summary>
		/// <throws>  FormatException if a potential barcode is found but format is invalid </throws>
		Result[] decodeMultiple(BinaryBitmap image, System.Collections.Hashtable hints);
	}
}
