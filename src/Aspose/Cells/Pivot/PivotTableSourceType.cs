namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// Where a pivot table's data comes from.
	/// </summary>
	public enum PivotTableSourceType
	{
		ListDatabase = 1
	}
}
