namespace App.Rendering
{
	/// <summary>
	/// The unit a value axis divides its labels by.
	/// </summary>
	internal enum DisplayUnit
	{
		None,
		Hundreds,
		Thousands,
		TenThousands,
		HundredThousands,
		Millions,
		TenMillions,
		HundredMillions,
		Billions,
		Trillions
	}
}
