namespace App.Helpers
{
	/// <summary>
	/// The measurement source GraphicsPathHelper.CreateMeasurementSource makes.
	/// </summary>
	internal class MeasurementSource : IMeasurementSource
	{
	}
}
