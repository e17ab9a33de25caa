namespace PivotSlicers
{
	/// <summary>
	/// How a slicer orders items without data: none, with data at top, or no-data items shown.
	/// </summary>
	internal enum ItemSortMode
	{
		None,
		ShowItemsWithDataAtTop,
		ShowItemsWithNoData
	}
}
