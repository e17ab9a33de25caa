namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// How a data field sums its values.
	/// </summary>
	public enum ConsolidationFunction
	{
		Sum = 0
	}
}
