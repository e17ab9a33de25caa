namespace FontData
{
	/// <summary>
	/// The raw tables of a font, kept for writing the font out; the built-in fallback font has
	/// metrics only and carries none.
	/// </summary>
	internal class FontTableData
	{
	}
}
