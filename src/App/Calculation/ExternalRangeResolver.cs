using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Calculation
{
	/// <summary>
	/// Values of references into another workbook, read from the values the workbook's link to
	/// it (WorksheetCollection.GetExternalLinks(), by book index) cached from each of its sheets.
	/// A book that is no linked workbook, or a sheet it cached nothing from, is a reference that
	/// cannot be followed and gives #REF!; a cell the cache does not hold is empty (null).
	/// </summary>
	internal class ExternalRangeResolver
	{
		/// <summary>
		/// The value of a name of another book. The links keep no values for their names, so it
		/// gives #REF!.
		/// </summary>
		internal static object GetNameValue(FormulaNode node, WorksheetCollection sheets, int bookIndex, int sheetIndex, int nameIndex, bool flag, Hashtable cache)
		{
			return ErrorType.Ref;
		}

		/// <summary>
		/// The values of an area of another book, a row of values per row of the area; under SUM
		/// their total.
		/// </summary>
		internal static object GetAreaValues(FormulaNode node, int bookIndex, WorksheetCollection sheets, int sheetIndex, int startRow, int startColumn, int endRow, int endColumn, Hashtable cache, object data)
		{
			RowList rows = ExternalRangeResolver.GetRows(sheets, bookIndex, sheetIndex);
			if (rows == null)
			{
				return ErrorType.Ref;
			}
			// Under SUM the area gives its total, as a local one does: numbers add up, other values
			// are passed over and the first error is the result.
			bool sum = node.GetParent() != null && node.GetParent().GetLabel() == "SUM";
			double total = 0.0;
			object[][] values = new object[endRow - startRow + 1][];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = new object[endColumn - startColumn + 1];
				for (int j = 0; j < values[i].Length; j++)
				{
					object value = values[i][j] = rows.GetValue(startRow + i, startColumn + j);
					if (sum && value is ErrorType)
					{
						return value;
					}
					total += sum && value is double ? (double)value : 0.0;
				}
			}
			return sum ? (object)total : values;
		}

		/// <summary>
		/// The value of a cell of another book.
		/// </summary>
		internal static object GetCellValue(WorksheetCollection sheets, int bookIndex, int sheetIndex, int row, int column)
		{
			RowList rows = ExternalRangeResolver.GetRows(sheets, bookIndex, sheetIndex);
			if (rows == null)
			{
				return ErrorType.Ref;
			}
			return rows.GetValue(row, column);
		}

		/// <summary>
		/// The values the link at bookIndex cached from its sheet at sheetIndex; null when there
		/// are none.
		/// </summary>
		private static RowList GetRows(WorksheetCollection sheets, int bookIndex, int sheetIndex)
		{
			SheetLinkList links = sheets.GetExternalLinks();
			if (bookIndex < 0 || bookIndex >= links.Count || sheetIndex < 0)
			{
				return null;
			}
			return links[bookIndex].GetSheetRows(sheetIndex);
		}
	}
}
