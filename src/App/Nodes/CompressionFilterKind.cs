namespace App.Nodes
{
	/// <summary>
	/// The PDF filter a compression setting writes streams with.
	/// </summary>
	internal enum CompressionFilterKind
	{
		None,
		RunLength,
		Lzw,
		Flate,
		Dct,
		Jpx
	}
}
