namespace App.Rendering
{
	/// <summary>
	/// How an error bar amount is found: const_0 from custom values, const_1 a fixed amount,
	/// const_2 a percentage of the point value.
	/// </summary>
	internal enum ErrorBarType2
	{
		const_0,
		const_1,
		const_2,
		StDev,
		StError
	}
}
