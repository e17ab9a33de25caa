using Aspose.Cells;

namespace ns38
{
	/// <summary>
	/// Resolves the table references (structured references, token 0x18 0x19) of formulas to the
	/// area they name. The library keeps no tables on its sheets, so no table reference resolves.
	/// </summary>
	internal class NamedRangeResolver
	{
		/// <summary>
		/// The sheet reference, first row, column and last row of the table column the token at
		/// offset names, seen from the cell at row and column; null when there is no such table.
		/// </summary>
		internal static int[] GetRange(WorksheetCollection sheets, byte[] tokens, int offset, int row, int column)
		{
			return null;
		}
	}
}
