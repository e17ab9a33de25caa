namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// The area a pivot field is in; the values are the axis flags of the file format.
	/// </summary>
	public enum PivotFieldType
	{
		Undefined = 0,
		Row = 1,
		Column = 2,
		Data = 8
	}
}
