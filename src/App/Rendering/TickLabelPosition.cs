namespace App.Rendering
{
	/// <summary>
	/// Where an axis draws its tick labels.
	/// </summary>
	internal enum TickLabelPosition
	{
		None,
		Low,
		High,
		NextToAxis
	}
}
