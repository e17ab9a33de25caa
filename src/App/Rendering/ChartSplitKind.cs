namespace App.Rendering
{
	/// <summary>
	/// How the points of a pie of pie or bar of pie are split.
	/// </summary>
	internal enum ChartSplitKind
	{
		Auto,
		Position,
		Value,
		PercentValue,
		Custom
	}
}
