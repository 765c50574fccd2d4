using System;
using System.Collections;
using com.google.zxing;
using BinaryBitmap = com.google.zxing.BinaryBitmap;

namespace com.google.zxing
{
	
	/// <summary> Implementations of this interface can decode an image of a barcode in some format into
	/// the String it encodes. For example, <see cref="com.google.zxing.qrcode.QRCodeReader"/> can
	/// decode a QR code. The decoder may optionally receive hints from the caller which may help
	/// it decode more quickly or accurately.
	/// 
	/// See <see cref="com.google.zxing.MultiFormatReader"/>, which attempts to determine what barcode
	/// format is present within the image as well, and then decodes it accordingly.
	/// 
	/// </summary>
	/// <seealso cref="com.google.zxing.MultiFormatReader">
	/// </seealso>
	public interface Reader
	{
		/// <summary> Locates and decodes a barcode in some format within an image. This method also accepts
		/// hints, each possibly associated to some data, which may help the implementation decode.
		/// 
		/// </summary>
		/// <param name="image">image of barcode to decode
		/// </param>
		/// <returns> String which the barcode encodes
		/// </returns>
		/// <throws>  NotFoundException if no potential barcode is found </throws>
		/// <summary>   * @throws ChecksumException if a potential barcode is found but does not pass its checksum
		/// </summary>
		/// <throws>  FormatException if a potential barcode is found but format is invalid </throws>
		Result decode(BinaryBitmap image);

		/// <summary>Locates and decodes a barcode in some format within an image. This method also accepts
		/// hints, each possibly associated to some data, which may help the implementation decode.
		/// 
		/// </summary>
		/// <param name="image">image of barcode to decode
		/// </param>
		/// <returns> String which the barcode encodes
		/// </returns>
		/// <throws>  NotFoundException if no potential barcode is found </throws>
		/// <summary>   * @throws ChecksumException if a potential barcode is found but does not pass its checksum
		/// </summary>
		/// <throws>  FormatException if a potential barcode is found but format is invalid </throws>
		Result decode(BinaryBitmap image, System.Collections.Hashtable hints);
	}
}
