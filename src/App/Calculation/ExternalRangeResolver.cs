using System.Collections;
using Aspose.Cells;
using App.Formatting.Tokens;

namespace App.Calculation
{
	/// <summary>
	/// Values of references into another workbook. The sheet references of a workbook's formulas
	/// all point into the workbook itself (book WorksheetCollection.method_32()): the library
	/// keeps no linked books nor their cached values, so a reference whose book is another one,
	/// or none, is a reference that cannot be followed and gives #REF!.
	/// </summary>
	internal class ExternalRangeResolver
	{
		/// <summary>
		/// The value of a name of another book.
		/// </summary>
		internal static object smethod_1(FormulaNode node, WorksheetCollection sheets, int bookIndex, int sheetIndex, int nameIndex, bool flag, Hashtable cache)
		{
			return ErrorType.Ref;
		}

		/// <summary>
		/// The values of an area of another book.
		/// </summary>
		internal static object smethod_2(FormulaNode node, int bookIndex, WorksheetCollection sheets, int sheetIndex, int startRow, int startColumn, int endRow, int endColumn, Hashtable cache, object data)
		{
			return ErrorType.Ref;
		}

		/// <summary>
		/// The value of a cell of another book.
		/// </summary>
		internal static object smethod_3(WorksheetCollection sheets, int bookIndex, int sheetIndex, int row, int column)
		{
			return ErrorType.Ref;
		}
	}
}
