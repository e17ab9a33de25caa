namespace PivotSlicers
{
	/// <summary>
	/// The parts of a slicer a slicer style formats: items with or without data, selected or
	/// not, hovered or not.
	/// </summary>
	internal enum SlicerElementType
	{
		const_0,
		const_1,
		const_2,
		const_3,
		const_4,
		const_5,
		const_6,
		const_7
	}
}
