namespace App.Rendering
{
	/// <summary>
	/// The kind of a trendline.
	/// </summary>
	internal enum TrendlineKind
	{
		Exponential,
		Linear,
		Logarithmic,
		MovingAverage,
		Polynomial,
		Power
	}
}
