namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// Where a pivot table's data comes from.
	/// </summary>
	public enum PivotTableSourceType
	{
		ListDatabase = 1,

		/// <summary>
		/// Several ranges consolidated, with page fields naming them.
		/// </summary>
		Consilidation = 4
	}
}
