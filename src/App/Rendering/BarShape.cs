namespace App.Rendering
{
	/// <summary>
	/// The shape of a 3-D bar or column.
	/// </summary>
	internal enum BarShape
	{
		Rectangle2,
		Stacked,
		StackedPercent,
		Pyramid2,
		Cone2,
		ConePercent
	}
}
