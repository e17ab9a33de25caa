using Aspose.Cells;

namespace TableReferences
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

		/// <summary>
		/// The sheet reference, first row, first column, last row and last column of the table
		/// reference text ("Table1[Column]") seen from the cell at row and column of the sheet at
		/// sheetIndex. No table holds the reference (the sheets keep none), which the calculation
		/// reports as a formula error.
		/// </summary>
		internal static int[] ResolveStructuredReference(WorksheetCollection sheets, int sheetIndex, int row, int column, string text)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid table reference: " + text);
		}
	}
}
