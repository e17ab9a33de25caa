namespace App.Rendering
{
	/// <summary>
	/// Where a data label sits against its point; const_9 is resolved from the series type.
	/// </summary>
	internal enum LabelPosition
	{
		Automatic,
		const_1,
		const_2,
		const_3,
		OutsideEnd,
		Above,
		Below,
		Left,
		Right,
		const_9,
		Custom
	}
}
