namespace FontData
{
	/// <summary>
	/// The advance widths of every glyph in whole pixels at one pixel size (ppem).
	/// </summary>
	internal struct DeviceMetricEntry
	{
		internal byte PixelSize;

		internal byte MaxWidth;

		internal byte[] Widths;
	}
}
