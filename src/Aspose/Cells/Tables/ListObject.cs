namespace Aspose.Cells.Tables
{
	/// <summary>
	/// A table on a worksheet, as the owner of a table's range.
	/// </summary>
	internal class ListObject
	{
		/// <summary>
		/// Whether the table's first row holds its column headers.
		/// </summary>
		internal bool ShowHeaderRow;

		/// <summary>
		/// The table's identifier in the file.
		/// </summary>
		internal int Id;
	}
}
