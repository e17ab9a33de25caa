namespace App.Rendering
{
	/// <summary>
	/// The kind of a chart axis; const_0 is a category axis.
	/// </summary>
	internal enum ChartAxisKind
	{
		const_0
	}
}
