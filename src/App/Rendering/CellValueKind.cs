namespace App.Rendering
{
	/// <summary>
	/// The kind of value a chart reads from a cell.
	/// </summary>
	internal enum CellValueKind
	{
		Unknown,
		Null,
		Numeric,
		String,
		Bool,
		DateTime,
		Error
	}
}
