/*
 * Gets raw pixel bytes from a Bitmap by saving it as an in-memory BMP and reading the headers to
 * find where the pixels start. The pixel block is copied row by row into a top-down array, and the
 * row length is returned as the stride.
 */
namespace App.Nodes;

internal class BitmapDataExtractor
{
	internal static void ExtractPixels(System.Drawing.Bitmap bitmap, out byte[] bitmapData, out int stride)
	{
		System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
		bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
		memoryStream.Position = 0L;
		System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(memoryStream);
		// Walks the BMP file header (signature, file size, reserved, pixel offset) and the 40-byte
		// info header field by field, keeping only file size and pixel offset.
		binaryReader.ReadBytes(2);
		int fileSize = binaryReader.ReadInt32();
		binaryReader.ReadBytes(4);
		int pixelOffset = binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		binaryReader.ReadInt16();
		binaryReader.ReadInt16();
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		binaryReader.ReadInt32();
		memoryStream.Position = (long)pixelOffset;
		bitmapData = new byte[fileSize - pixelOffset];
		// The stride includes BMP row padding, e.g. 3 pixels at 24 bits is 9 bytes padded to 12.
		stride = bitmapData.Length / bitmap.Height;
		// BMP stores rows bottom-up, so the first stored row is written into the last slot.
		for (int row = bitmap.Height - 1; row >= 0; row--)
		{
			memoryStream.Read(bitmapData, row * stride, stride);
		}
		binaryReader.Close();
		memoryStream.Close();
		memoryStream = null;
	}
}
