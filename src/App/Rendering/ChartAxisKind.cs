namespace App.Rendering
{
	/// <summary>
	/// The kind of a chart axis; Category is a category axis.
	/// </summary>
	internal enum ChartAxisKind
	{
		Category
	}
}
