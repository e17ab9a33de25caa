namespace App.Rendering
{
	/// <summary>
	/// How a category axis spaces its categories; const_2 is a date (time-scale) axis.
	/// </summary>
	internal enum AxisCategoryType
	{
		Automatic,
		CategoryScale,
		const_2
	}
}
