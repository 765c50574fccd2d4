using System;
using System.Collections;

namespace com.google.zxing
{
		
		/// <summary> The base class for all objects which encode/generate a barcode image.
		/// 
		/// </summary>
		public interface Writer
		{
				
				/// <summary> Encode a barcode using the default settings.
				/// 
				/// </summary>
				/// <param name="contents">The contents to encode in the barcode
				/// </param>
				/// <param name="format">The barcode format to generate
				/// </param>
				/// <param name="width">The preferred width in pixels
				/// </param>
				/// <param name="height">The preferred height in pixels
				/// </param>
				/// <returns> The generated barcode as a boolean matrix
				/// </returns>
				com.google.zxing.common.ByteMatrix encode(System.String contents, BarcodeFormat format, int width, int height);
				

				com.google.zxing.common.ByteMatrix encode(System.String contents, BarcodeFormat format, int width, int height, System.Collections.Hashtable hints);
		}
}
