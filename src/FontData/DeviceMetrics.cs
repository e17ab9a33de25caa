namespace FontData
{
	/// <summary>
	/// A font's device metrics: glyph widths in pixels for some pixel sizes.
	/// </summary>
	internal class DeviceMetrics
	{
		internal ushort Version;

		internal short RecordCount;

		internal int RecordSize;

		internal DeviceMetricEntry[] Records;

		/// <summary>
		/// The record for a pixel size, or null when the font has none for it.
		/// </summary>
		internal byte[] GetRecord(int pixelSize)
		{
			for (int i = 0; i < this.Records.Length; i++)
			{
				if (this.Records[i].PixelSize == pixelSize)
				{
					return this.Records[i].Widths;
				}
			}
			return null;
		}
	}
}
