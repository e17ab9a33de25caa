namespace PivotSlicers
{
	/// <summary>
	/// The built-in slicer styles: Light1-6 (Light1-5), Other1-2 (Other1-7), Dark1-6
	/// (Dark1-13), and Custom (Custom).
	/// </summary>
	internal enum SlicerStylePreset
	{
		Light1,
		Light2,
		Light3,
		Light4,
		Light5,
		Light6,
		Other1,
		Other2,
		Dark1,
		Dark2,
		Dark3,
		Dark4,
		Dark5,
		Dark6,
		Custom
	}
}
