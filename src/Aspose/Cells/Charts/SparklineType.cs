namespace Aspose.Cells.Charts
{
	/// <summary>
	/// How a sparkline shows its values: a line, columns, or win/loss bars (Stacked).
	/// </summary>
	public enum SparklineType
	{
		Line,
		Column,
		Stacked
	}
}
