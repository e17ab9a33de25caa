namespace Biff8Records
{
	/// <summary>
	/// One entry of the EXTSST index (PageBreakWriter): the stream position of a string in the
	/// SST, and its offset from the start of the record holding it.
	/// </summary>
	internal struct PageBreakEntry
	{
		internal uint streamPosition;

		internal ushort recordOffset;
	}
}
