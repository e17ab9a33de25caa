namespace RangeModels
{
	/// <summary>
	/// The further settings of a pivot table field: its flags, the items shown by an automatic
	/// top list, the data fields it sorts and shows by, and its number format.
	/// </summary>
	internal class PivotItemData
	{
		/// <summary>
		/// The flags, low word: the field may be dragged to the row, column and page areas and off
		/// the table (0x1E), sorting is ascending (0x400) and a top list takes the top items
		/// (0x1000); then the high word, whose last byte is the count of items a top list shows.
		/// </summary>
		internal ushort flags = 0x141e;

		internal byte byte_0;

		internal byte byte_1 = 10;

		/// <summary>
		/// The data field the items sort by and the one the top list shows by; -1 for none.
		/// </summary>
		private short sortField = -1;

		private short showField = -1;

		/// <summary>
		/// The number format index.
		/// </summary>
		internal short numberFormatIndex;

		internal short GetSortDataField()
		{
			return this.sortField;
		}

		internal short GetTopListDataField()
		{
			return this.showField;
		}
	}
}
