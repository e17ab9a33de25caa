namespace Aspose.Cells
{
	/// <summary>
	/// Represents the kind of a CellsException.
	/// </summary>
	public enum ExceptionType
	{
		Chart,
		DataValidation,
		Formula,
		IO,
		InvalidData,
		InvalidOperator,
		Limitation
	}
}
