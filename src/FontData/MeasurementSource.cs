namespace FontData
{
	/// <summary>
	/// Text measurements from the fallback font metrics.
	/// </summary>
	internal class MeasurementSource : IMeasurementSource
	{
	}
}
