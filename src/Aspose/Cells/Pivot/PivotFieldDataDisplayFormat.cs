namespace Aspose.Cells.Pivot
{
	/// <summary>
	/// How a data field shows its values.
	/// </summary>
	public enum PivotFieldDataDisplayFormat
	{
		Normal = 0
	}
}
