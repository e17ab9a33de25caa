namespace PivotSlicers
{
	/// <summary>
	/// The built-in slicer styles: Light1-6 (const_0-5), Other1-2 (const_6-7), Dark1-6
	/// (const_8-13), and Custom (const_14).
	/// </summary>
	internal enum SlicerStylePreset
	{
		const_0,
		const_1,
		const_2,
		const_3,
		const_4,
		const_5,
		const_6,
		const_7,
		const_8,
		const_9,
		const_10,
		const_11,
		const_12,
		const_13,
		const_14
	}
}
