namespace App.Rendering
{
	/// <summary>
	/// How a category axis spaces its categories; TimeScale is a date (time-scale) axis.
	/// </summary>
	internal enum AxisCategoryType
	{
		Automatic,
		CategoryScale,
		TimeScale
	}
}
