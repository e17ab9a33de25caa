namespace App.Nodes
{
	/// <summary>
	/// How a PDF's images are compressed.
	/// </summary>
	internal enum PdfCompressionMode
	{
		None,
		Rle,
		Lzw,
		Flate,
		Jpeg,
		Jpeg2000,
		Jpeg2000High
	}
}
