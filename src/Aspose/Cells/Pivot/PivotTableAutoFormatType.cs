namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// The preset formats of a pivot table report.
	/// </summary>
	public enum PivotTableAutoFormatType
	{
		None,
		Classic,
		Report1,
		Report2,
		Report3,
		Report4,
		Report5,
		Report6,
		Report7,
		Report8,
		Report9,
		Report10,
		Table1,
		Table2,
		Table3,
		Table4,
		Table5,
		Table6,
		Table7,
		Table8,
		Table9,
		Table10
	}
}
