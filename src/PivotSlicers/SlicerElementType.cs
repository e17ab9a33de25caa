namespace PivotSlicers
{
	/// <summary>
	/// The parts of a slicer a slicer style formats: items with or without data, selected or
	/// not, hovered or not.
	/// </summary>
	internal enum SlicerElementType
	{
		UnselectedItemWithData,
		SelectedItemWithData,
		UnselectedItemWithNoData,
		SelectedItemWithNoData,
		HoveredUnselectedItemWithData,
		HoveredSelectedItemWithData,
		HoveredUnselectedItemWithNoData,
		HoveredSelectedItemWithNoData
	}
}
