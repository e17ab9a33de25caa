namespace PivotSlicers
{
	/// <summary>
	/// A slicer's item order: ascending (const_0) or descending (const_1).
	/// </summary>
	internal enum SortOrder
	{
		const_0,
		const_1
	}
}
