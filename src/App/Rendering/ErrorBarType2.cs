namespace App.Rendering
{
	/// <summary>
	/// How an error bar amount is found: Custom from custom values, FixedValue a fixed amount,
	/// Percentage a percentage of the point value.
	/// </summary>
	internal enum ErrorBarType2
	{
		Custom,
		FixedValue,
		Percentage,
		StDev,
		StError
	}
}
