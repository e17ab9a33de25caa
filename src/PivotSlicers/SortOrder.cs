namespace PivotSlicers
{
	/// <summary>
	/// A slicer's item order: ascending (Ascending) or descending (Descending).
	/// </summary>
	internal enum SortOrder
	{
		Ascending,
		Descending
	}
}
