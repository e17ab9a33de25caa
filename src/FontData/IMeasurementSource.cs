namespace FontData
{
	/// <summary>
	/// Where text measurements come from.
	/// </summary>
	internal interface IMeasurementSource
	{
	}
}
