namespace App.Rendering
{
	/// <summary>
	/// The unit of a date axis scale.
	/// </summary>
	internal enum ScaleUnit
	{
		Days,
		Months,
		Years
	}
}
