namespace App.Rendering
{
	/// <summary>
	/// Where a data label sits against its point; BestFit is resolved from the series type.
	/// </summary>
	internal enum LabelPosition
	{
		Automatic,
		Center,
		InsideBase,
		InsideEnd,
		OutsideEnd,
		Above,
		Below,
		Left,
		Right,
		BestFit,
		Custom
	}
}
