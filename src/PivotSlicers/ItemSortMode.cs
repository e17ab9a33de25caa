namespace PivotSlicers
{
	/// <summary>
	/// How a slicer orders items without data: none, with data at top, or no-data items shown.
	/// </summary>
	internal enum ItemSortMode
	{
		const_0,
		const_1,
		const_2
	}
}
