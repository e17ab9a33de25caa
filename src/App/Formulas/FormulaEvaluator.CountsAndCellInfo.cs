/*
 * Evaluates a set of worksheet functions: two five-argument financial calls, two counting
 * functions, a blank test, text joining, row and column numbers, cell-information queries,
 * character codes, choosing by index, rounding up to a multiple, and logical AND. Each method
 * takes a parsed FormulaNode and the cell being calculated, evaluates child nodes through
 * EvaluateNode, and returns a double, int, string, bool, array or ErrorType. An error from an
 * argument is usually returned unchanged. A wrong number of arguments raises CellsException naming
 * the sheet and cell, while bad argument values give ErrorType results. Cell-information queries
 * on a reference rely on ResolveReferenceArea to turn a token into row, column, book index and
 * sheet index.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Layout;
using App.Calculation;

namespace App.Formulas;

internal partial class FormulaEvaluator
{
	/// <summary>
	/// Puts each argument into the slot matching its position, so a null argument leaves its slot
	/// at 0.0. The first error argument is returned as it is, and any string argument gives
	/// ErrorType.Value. Values that are not doubles also leave their slot at 0.0. The five slots
	/// are then passed to FinancialFunctions.ComputePayment.
	/// </summary>
	private object EvaluateFiveNumbers(FormulaNode node, Cell cell)
	{
		double[] values = new double[5];
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			object value;
			if ((value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell)) == null)
			{
				continue;
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (value is string)
			{
				return ErrorType.Value;
			}
			if (value is double)
			{
				values[i] = (double)value;
			}
		}
		// Arguments (0, 0, 100) fill the first two slots with zero, so ErrorType.Div is returned
		// and ComputePayment is never called.
		if (values[0] == 0.0 && values[1] == 0.0)
		{
			return ErrorType.Div;
		}
		return FinancialFunctions.ComputePayment(values[0], values[1], values[2], values[3], values[4]);
	}

	/// <summary>
	/// Fills its slots and handles errors and strings the same way as EvaluateFiveNumbers. It has
	/// no zero check and passes the five slots to FinancialFunctions.ComputeNumberOfPeriods.
	/// </summary>
	private object EvaluateFiveNumbersUnchecked(FormulaNode node, Cell cell)
	{
		double[] values = new double[5];
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			object value;
			if ((value = EvaluateNode((FormulaNode)node.GetChildren()[i], cell)) == null)
			{
				continue;
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (value is string)
			{
				return ErrorType.Value;
			}
			if (value is double)
			{
				values[i] = (double)value;
			}
		}
		return FinancialFunctions.ComputeNumberOfPeriods(values[0], values[1], values[2], values[3], values[4]);
	}

	/// <summary>
	/// Needs between 1 and 30 arguments and returns a double count. Booleans and dates count as one
	/// each. A string counts only when NumberParser.IsNonEmpty accepts it. An array adds
	/// ArrayFormulaHelper.CountNumbers of its contents. Error values are skipped, and any other
	/// non-null object counts as one.
	/// </summary>
	private object CountValues(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() == null || node.GetChildren().Count == 0)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		if (node.GetChildren().Count > 30)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		double count = 0.0;
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[i];
			object value;
			if ((value = EvaluateNode(child, cell)) == null)
			{
				continue;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Boolean:
			case TypeCode.DateTime:
				count += 1.0;
				continue;
			case TypeCode.Double:
				// When the child's first token byte is one of the listed codes, the evaluated
				// double itself is added, so 4.0 adds 4. For any other token, or when the child
				// has no tokens, the double adds 1.
				if (child.GetTokens() != null && child.GetTokens().Length > 0)
				{
					switch (child.GetTokens()[0])
					{
					case 23:
					case 35:
					case 36:
					case 37:
					case 45:
					case 59:
					case 67:
					case 68:
					case 69:
					case 77:
					case 91:
					case 99:
					case 100:
					case 101:
					case 109:
					case 123:
						count += (double)value;
						break;
					default:
						count += 1.0;
						break;
					}
				}
				else
				{
					count += 1.0;
				}
				continue;
			case TypeCode.String:
				if (NumberParser.IsNonEmpty((string)value))
				{
					count += 1.0;
				}
				continue;
			default:
				if (value is Array)
				{
					count += ArrayFormulaHelper.CountNumbers(value);
					continue;
				}
				if (value is ErrorType)
				{
					continue;
				}
				count += 1.0;
				continue;
			}
		}
		return count;
	}

	/// <summary>
	/// Takes the same argument limits as CountValues but counts differently. Strings, dates and
	/// booleans always count as one. Arrays add ArrayFormulaHelper.CountNonEmpty. A SheetArea is
	/// walked cell by cell, and only cells that calculate to a non-null value are counted. Error
	/// values and other objects add nothing. Doubles use a longer token list to decide between
	/// adding the value and adding 1.
	/// </summary>
	private object CountMatchingValues(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() == null || node.GetChildren().Count == 0)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		if (node.GetChildren().Count > 30)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		double count = 0.0;
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[i];
			object value;
			if ((value = EvaluateNode(child, cell)) == null)
			{
				continue;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Double:
				if (child.GetTokens() != null && child.GetTokens().Length != 0)
				{
					switch (child.GetTokens()[0])
					{
					case 35:
					case 36:
					case 37:
					case 44:
					case 45:
					case 58:
					case 59:
					case 67:
					case 68:
					case 69:
					case 76:
					case 77:
					case 90:
					case 91:
					case 99:
					case 100:
					case 101:
					case 108:
					case 109:
					case 122:
					case 123:
						count += (double)value;
						break;
					default:
						count += 1.0;
						break;
					}
				}
				else
				{
					count += 1.0;
				}
				continue;
			case TypeCode.DateTime:
			case TypeCode.String:
			case TypeCode.Boolean:
				count += 1.0;
				continue;
			default:
			{
				if (value is Array)
				{
					count += ArrayFormulaHelper.CountNonEmpty(value);
					continue;
				}
				if (!(value is SheetArea))
				{
					continue;
				}
				SheetArea area = (SheetArea)value;
				int sheetIndex = area.SheetIndex;
				Worksheet worksheet = Workbook.Worksheets[sheetIndex];
				int startRow = area.Area.StartRow;
				int startColumn = area.Area.StartColumn;
				int endRow = area.Area.EndRow;
				int endColumn = area.Area.EndColumn;
				// Clamping endRow to the sheet's MaxRow keeps a whole-column reference from asking
				// the enumerator for rows past the last populated one.
				if (endRow > worksheet.Cells.MaxRow)
				{
					endRow = worksheet.Cells.MaxRow;
				}
				IRowEnumerator rowEnumerator = worksheet.Cells.Rows.Accessor.GetRowEnumerator(startRow, endRow, false);
				while (rowEnumerator.MoveNext())
				{
					Row row = rowEnumerator.CurrentRow();
					ICellEnumerator cellEnumerator = row.RowData.CreateColumnRangeCursor(startColumn, endColumn, false);
					// A row with no cells inside the column range gives a null cursor and is
					// skipped.
					if (cellEnumerator == null)
					{
						continue;
					}
					int column;
					// MoveNext returns the next column index in range and a negative number when
					// none are left.
					while ((column = cellEnumerator.MoveNext()) >= 0)
					{
						Cell rangeCell = new Cell(row, column);
						// Each cell is calculated before it is tested, so a formula cell that
						// yields null is not counted.
						object cellValue = CalculateCell(rangeCell);
						// Calculating a cell can change the row collection. In that case the outer
						// row enumerator is resynced before the walk goes on.
						if (rangeCell.HasChangedRows())
						{
							rowEnumerator.Resync();
						}
						if (cellValue != null)
						{
							count += 1.0;
						}
					}
				}
				continue;
			}
			}
		}
		return count;
	}

	/// <summary>
	/// Only the first argument is read, and the result is a double rather than a bool. A null value
	/// or an empty string gives 1.0. An array gives ArrayFormulaHelper.CountBlanks of its contents.
	/// Any other value, including a non-empty string, gives 0.0.
	/// </summary>
	private object EvaluateIsBlank(FormulaNode node, Cell cell)
	{
		FormulaNode child = (FormulaNode)node.GetChildren()[0];
		object value;
		if ((value = EvaluateNode(child, cell)) != null)
		{
			if (value is Array)
			{
				return (double)ArrayFormulaHelper.CountBlanks(value);
			}
			if (value is string)
			{
				if (((string)value).Length == 0)
				{
					return 1.0;
				}
				return 0.0;
			}
			return 0.0;
		}
		return 1.0;
	}

	/// <summary>
	/// Null arguments are skipped, and the first error argument is returned in place of the text.
	/// Booleans are written as TRUE or FALSE. Any other value uses ToString, so (TRUE, "a", 3.0)
	/// gives "TRUEa3".
	/// </summary>
	private object ConcatenateValues(FormulaNode node, Cell cell)
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[i];
			object value;
			if ((value = EvaluateNode(child, cell)) == null)
			{
				continue;
			}
			if (value is ErrorType)
			{
				return value;
			}
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.DateTime:
			{
				// A date is written as its serial number under the workbook's Date1904 setting,
				// not as formatted date text.
				double serial = CellsHelper.GetDoubleFromDateTime((DateTime)value, Workbook.Settings.Date1904);
				stringBuilder.Append(serial);
				break;
			}
			case TypeCode.Boolean:
				if ((bool)value)
				{
					stringBuilder.Append("TRUE");
				}
				else
				{
					stringBuilder.Append("FALSE");
				}
				break;
			default:
				stringBuilder.Append(value.ToString());
				break;
			}
		}
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Walks up the ancestors, starting at the parent and not at the node itself. It returns true
	/// as soon as one ancestor has the exact, case-sensitive label "SUMPRODUCT".
	/// </summary>
	private bool ContainsSumProduct(FormulaNode node)
	{
		FormulaNode current = node.GetParent();
		bool found = false;
		while (current != null)
		{
			if (current.GetLabel() != null && current.GetLabel() == "SUMPRODUCT")
			{
				found = true;
			}
			if (found)
			{
				break;
			}
			current = current.GetParent();
		}
		if (found)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs exactly one argument. An array returns its Length, which for a jagged array is the
	/// number of outer elements. A double is returned unchanged, and null or any other type gives
	/// ErrorType.Value.
	/// </summary>
	private object CountRowsOrColumns(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() == null || node.GetChildren().Count != 1)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		FormulaNode child = (FormulaNode)node.GetChildren()[0];
		byte[] tokens = child.GetTokens();
		// For a child whose token stream is longer than one byte and starts with 30 or 31, 1.0 is
		// returned without evaluating the child.
		if (tokens != null && tokens.Length > 1)
		{
			switch (tokens[0])
			{
			case 30:
			case 31:
				return 1.0;
			}
		}
		object value;
		if ((value = EvaluateNode(child, cell)) is ErrorType)
		{
			return value;
		}
		if (value is Array)
		{
			Array array = (Array)value;
			return (double)array.Length;
		}
		// A null value is not a number, so it gives #VALUE!.
		if (value == null)
		{
			return ErrorType.Value;
		}
		if (Type.GetTypeCode(value.GetType()) == TypeCode.Double)
		{
			return value;
		}
		return ErrorType.Value;
	}

	/// <summary>
	/// The label decides the result: "ROW" gives row numbers and any other label gives column
	/// numbers. Results are 1-based. With no argument it uses the current cell, or returns 1.0 when
	/// there is no cell. Doubles and arrays from the argument pass through unchanged. Values that
	/// are neither these nor a SheetArea give ErrorType.Value.
	/// </summary>
	private object GetRowOrColumnNumber(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() == null || node.GetChildren().Count == 0)
		{
			if (cell != null)
			{
				if (node.GetLabel() == "ROW")
				{
					return (double)(cell.Row + 1);
				}
				return (double)(cell.Column + 1);
			}
			return 1.0;
		}
		if (node.GetChildren().Count > 1)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		FormulaNode child = (FormulaNode)node.GetChildren()[0];
		byte[] tokens = child.GetTokens();
		if (tokens != null)
		{
			// Arguments whose first token byte is in this list are rejected with an exception
			// before any evaluation.
			switch (tokens[0])
			{
			case 23:
			case 29:
			case 30:
			case 31:
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
			}
		}
		object value;
		if ((value = EvaluateNode(child, cell)) is ErrorType)
		{
			return value;
		}
		if (Type.GetTypeCode(value.GetType()) == TypeCode.Double)
		{
			return value;
		}
		if (value is Array)
		{
			return value;
		}
		if (!(value is SheetArea))
		{
			return ErrorType.Value;
		}
		SheetArea area = (SheetArea)value;
		// Inside an array formula, a reference spanning several rows (for ROW) or several columns
		// (for the other label) becomes an array. ROW over B3:B5, zero-based rows 2 to 4, gives
		// {{3},{4},{5}} as one column of numbers. The column form is a single row of numbers.
		if (cell != null && cell.IsInArray)
		{
			if (node.GetLabel() == "ROW")
			{
				if (area.Area.EndRow != area.Area.StartRow)
				{
					object[][] rows = new object[area.Area.EndRow - area.Area.StartRow + 1][];
					for (int i = 0; i < rows.Length; i++)
					{
						rows[i] = new object[1];
						rows[i][0] = (double)area.Area.StartRow + (double)i + 1.0;
					}
					return rows;
				}
			}
			else if (area.Area.EndColumn != area.Area.StartColumn)
			{
				object[][] columns = new object[1][];
				columns[0] = new object[area.Area.EndColumn - area.Area.StartColumn + 1];
				for (int j = 0; j < columns[0].Length; j++)
				{
					columns[0][j] = (double)area.Area.StartColumn + (double)j + 1.0;
				}
				return columns;
			}
		}
		// Outside array formulas, or for a single-row or single-column reference, the top-left
		// corner's 1-based row or column is returned.
		if (node.GetLabel() == "ROW")
		{
			return (double)area.Area.StartRow + 1.0;
		}
		return (double)area.Area.StartColumn + 1.0;
	}

	/// <summary>
	/// Returns {row, column, bookIndex, sheetIndex}, all zero-based except the book index, or null
	/// for an unlisted token or a name without a range. Only the first row and column in the token
	/// are read. The sheet defaults to the current cell's sheet and the book to this workbook. The
	/// current cell's position is the base for the relative forms read by ReferenceHelper.
	/// </summary>
	private int[] ResolveReferenceArea(FormulaNode node, Cell cell)
	{
		int[] array = null;
		int sheetIndex = 0;
		if (cell != null)
		{
			sheetIndex = cell.cells.GetWorksheet().Index;
		}
		int externIndex = 0;
		int bookIndex = Workbook.Worksheets.GetSelfBookIndex();
		int baseRow = 0;
		int baseColumn = 0;
		if (cell != null)
		{
			baseRow = cell.Row;
			baseColumn = cell.Column;
		}
		// Token codes come in groups of three that share one byte layout. The groups differ in
		// which bytes hold the row and column, and in whether the sheet and book come from an
		// extern-sheet index.
		switch (node.GetTokens()[0])
		{
		case 58:
		case 90:
		case 122:
			array = new int[4];
			// For these forms the book and sheet come from the extern-sheet entry whose 16-bit
			// index sits at offset 1. The row and column come from later bytes.
			externIndex = BitConverter.ToUInt16(node.GetTokens(), 1);
			bookIndex = Workbook.Worksheets.GetFormulaManager().GetExternSheetBook(externIndex);
			sheetIndex = Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(externIndex);
			array[0] = BitConverter.ToUInt16(node.GetTokens(), 3);
			array[1] = node.GetTokens()[5];
			array[2] = bookIndex;
			array[3] = sheetIndex;
			break;
		case 59:
		case 91:
		case 123:
			array = new int[4];
			externIndex = BitConverter.ToUInt16(node.GetTokens(), 1);
			bookIndex = Workbook.Worksheets.GetFormulaManager().GetExternSheetBook(externIndex);
			sheetIndex = Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(externIndex);
			array[0] = BitConverter.ToUInt16(node.GetTokens(), 3);
			array[1] = node.GetTokens()[7];
			array[2] = bookIndex;
			array[3] = sheetIndex;
			break;
		case 44:
		case 76:
		case 108:
			array = new int[4];
			array[0] = ReferenceHelper.ReadRow(node.GetTokens(), 1, baseRow, node.GetTokens()[4]);
			array[1] = ReferenceHelper.ReadColumn(node.GetTokens(), 3, baseColumn, node.GetTokens()[4]);
			array[2] = bookIndex;
			array[3] = sheetIndex;
			break;
		case 45:
		case 77:
		case 109:
			array = new int[4];
			array[0] = ReferenceHelper.ReadRow(node.GetTokens(), 1, baseRow, node.GetTokens()[6]);
			array[1] = ReferenceHelper.ReadColumn(node.GetTokens(), 5, baseColumn, node.GetTokens()[6]);
			array[2] = bookIndex;
			array[3] = sheetIndex;
			break;
		case 35:
		case 67:
		case 99:
		{
			// The name index stored in the token is 1-based, so 1 is subtracted before indexing
			// Names.
			int index = BitConverter.ToUInt16(node.GetTokens(), 1) - 1;
			Name name = Workbook.Worksheets.Names[index];
			Range range = name.GetRange();
			if (range == null)
			{
				return null;
			}
			array = new int[4];
			array[0] = range.FirstRow;
			array[1] = range.FirstColumn;
			array[2] = bookIndex;
			// For a name, the sheet is taken from the range's own worksheet rather than from the
			// current cell.
			array[3] = range.Worksheet.Index;
			break;
		}
		case 36:
		case 68:
		case 100:
			array = new int[4];
			array[0] = BitConverter.ToUInt16(node.GetTokens(), 1);
			array[1] = node.GetTokens()[3];
			array[2] = bookIndex;
			array[3] = sheetIndex;
			break;
		case 37:
		case 69:
		case 101:
			array = new int[4];
			array[0] = BitConverter.ToUInt16(node.GetTokens(), 1);
			array[1] = node.GetTokens()[5];
			array[2] = bookIndex;
			array[3] = sheetIndex;
			break;
		}
		return array;
	}

	/// <summary>
	/// Needs one or two arguments. The first must evaluate to a string, or the result is
	/// ErrorType.Value. That string is upper-cased, so "col" and "COL" match the same case. An
	/// unknown info type returns an empty string. COL and ROW return 1-based ints, not doubles.
	/// With one argument they use the current cell, and with two they use the reference's first
	/// cell.
	/// </summary>
	private object EvaluateCellInfo(FormulaNode node, Cell cell)
	{
		int argumentCount = node.GetChildren().Count;
		switch (argumentCount)
		{
		default:
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		case 1:
		case 2:
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object value;
			if ((value = EvaluateNode(child, cell)) is string)
			{
				string text = (string)value;
				switch (text.ToUpper())
				{
				case "COL":
				{
					if (argumentCount == 1)
					{
						return cell.Column + 1;
					}
					int[] array = ResolveReferenceArea((FormulaNode)node.GetChildren()[1], cell);
					if (array != null)
					{
						return array[1] + 1;
					}
					// A second argument that ResolveReferenceArea cannot resolve gives an empty
					// string.
					return "";
				}
				case "ROW":
				{
					if (argumentCount == 1)
					{
						return cell.Row + 1;
					}
					int[] array2 = ResolveReferenceArea((FormulaNode)node.GetChildren()[1], cell);
					if (array2 != null)
					{
						return array2[0] + 1;
					}
					return "";
				}
				case "FILENAME":
				{
					string fileName = Workbook.FileName;
					if (fileName == null || fileName == "")
					{
						return "";
					}
					// The file name is split at the last backslash, and the file part is wrapped
					// in brackets before the sheet name. "dir\book.xlsx" on Sheet1 gives
					// "dir\[book.xlsx]Sheet1". With no backslash the separator is -1, so the path
					// part is empty.
					int separator = fileName.LastIndexOf('\\');
					StringBuilder stringBuilder = new StringBuilder();
					stringBuilder.Append(fileName.Substring(0, separator + 1));
					stringBuilder.Append('[');
					stringBuilder.Append(fileName.Substring(separator + 1));
					stringBuilder.Append(']');
					if (node.GetChildren().Count == 1)
					{
						stringBuilder.Append(cell.cells.GetWorksheet().Name);
					}
					else
					{
						// The sheet name comes from the second argument only when it evaluates to
						// a SheetArea. Otherwise the current sheet's name is used.
						object reference = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
						if (reference != null && reference is SheetArea)
						{
							stringBuilder.Append(Workbook.Worksheets[((SheetArea)reference).SheetIndex].Name);
						}
						else
						{
							stringBuilder.Append(cell.cells.GetWorksheet().Name);
						}
					}
					return stringBuilder.ToString();
				}
				case "ADDRESS":
				{
					if (argumentCount == 1)
					{
						// For the current cell at zero-based column 2 and row 4, this gives the
						// absolute address "$C$5".
						return "$" + CellsHelper.ColumnIndexToName(cell.Column) + "$" + (cell.Row + 1);
					}
					int[] array3 = ResolveReferenceArea((FormulaNode)node.GetChildren()[1], cell);
					if (array3 != null)
					{
						int row = array3[0];
						int column = array3[1];
						int bookIndex = array3[2];
						int sheetIndex = array3[3];
						StringBuilder address = new StringBuilder();
						// A sheet prefix is written only for another sheet of this same workbook.
						// The name is quoted when FormulaTextWriter.NeedsQuotes says so, as in 'My
						// Sheet'!$B$3.
						if (bookIndex == Workbook.Worksheets.GetSelfBookIndex() && sheetIndex >= 0 && sheetIndex < Workbook.Worksheets.Count && (cell == null || cell.cells.GetWorksheet().Index != sheetIndex))
						{
							string sheetName = Workbook.Worksheets[sheetIndex].Name;
							bool quoted = global::Formulas.FormulaTextWriter.NeedsQuotes(sheetName);
							if (quoted)
							{
								address.Append("'");
							}
							address.Append(sheetName);
							if (quoted)
							{
								address.Append("'");
							}
							address.Append('!');
						}
						address.Append("$");
						address.Append(CellsHelper.ColumnIndexToName(column));
						address.Append("$");
						// The row is stored zero-based, so 1 is added for the address text.
						address.Append(row + 1);
						return address.ToString();
					}
					return "";
				}
				case "FORMAT":
				case "PREFIX":
				case "PROTECT":
				case "CONTENTS":
				case "TYPE":
				case "WIDTH":
				case "COLOR":
				case "PARENTHESES":
				{
					// With a second argument, targetCell is first set to null. A reference that
					// does not resolve, or that points to another book or an out-of-range sheet,
					// therefore reaches CellInfoFunctions as null.
					Cell targetCell = cell;
					if (node.GetChildren().Count > 1)
					{
						targetCell = null;
						int[] array4 = ResolveReferenceArea((FormulaNode)node.GetChildren()[1], cell);
						if (array4 != null)
						{
							int bookIndex = array4[2];
							int sheetIndex = array4[3];
							if (bookIndex == Workbook.Worksheets.GetSelfBookIndex() && sheetIndex >= 0 && sheetIndex < Workbook.Worksheets.Count)
							{
								if (text.ToUpper() == "WIDTH")
								{
									// WIDTH on a reference in this workbook returns the column
									// width rounded half up by adding 0.5 and truncating. A width
									// of 8.43 gives 8 and 8.5 gives 9. The cell itself is never
									// looked up in this case.
									return (double)(int)(Workbook.Worksheets[sheetIndex].Cells.GetColumnWidth(array4[1]) + 0.5);
								}
								targetCell = Workbook.Worksheets[sheetIndex].Cells.Rows.Accessor.GetCell(array4[0], array4[1]);
							}
						}
					}
					switch (text.ToUpper())
					{
					case "FORMAT":
						return CellInfoFunctions.Format(targetCell);
					case "CONTENTS":
						return CellInfoFunctions.GetContents(targetCell);
					case "PREFIX":
						return CellInfoFunctions.GetPrefix(targetCell);
					case "PROTECT":
						return CellInfoFunctions.Protect(targetCell);
					case "TYPE":
						return CellInfoFunctions.GetCellType(targetCell);
					case "WIDTH":
						return CellInfoFunctions.GetWidth(targetCell);
					case "COLOR":
						return CellInfoFunctions.GetColor(targetCell);
					case "PARENTHESES":
						return CellInfoFunctions.GetParentheses(targetCell);
					default:
						return ErrorType.Value;
					}
				}
				default:
					return "";
				}
			}
			return ErrorType.Value;
		}
		}
	}

	/// <summary>
	/// Returns a one-character string for a code from 1 to 255. Null, FALSE, unparsable or empty
	/// strings, and any code outside that range give ErrorType.Value. TRUE counts as code 1.
	/// Doubles and dates are truncated, so 65.9 gives 65 and returns "A". The char cast uses the
	/// code as a Unicode value, so codes 128 to 255 map to those same code points.
	/// </summary>
	private object EvaluateChar(FormulaNode node, Cell cell)
	{
		FormulaNode child = (FormulaNode)node.GetChildren()[0];
		object value = EvaluateNode(child, cell);
		if (value == null)
		{
			return ErrorType.Value;
		}
		if (value is ErrorType)
		{
			return value;
		}
		int code = 0;
		switch (Type.GetTypeCode(value.GetType()))
		{
		default:
			return ErrorType.Value;
		case TypeCode.String:
		{
			string text = (string)value;
			if (NumberParser.IsNonEmpty(text))
			{
				try
				{
					// double.Parse reads the text with the current culture, and the cast
					// truncates, so "65.7" gives 65. Text that does not parse is caught and gives
					// ErrorType.Value.
					code = (int)double.Parse(text);
					if (code <= 0 || code > 255)
					{
						return ErrorType.Value;
					}
					break;
				}
				catch
				{
					return ErrorType.Value;
				}
			}
			return ErrorType.Value;
		}
		case TypeCode.Boolean:
			if (!(bool)value)
			{
				return ErrorType.Value;
			}
			code = 1;
			break;
		case TypeCode.Double:
			code = (int)App.Helpers.ValueConverter.ToDouble(value);
			if (code <= 0 || code > 255)
			{
				return ErrorType.Value;
			}
			break;
		case TypeCode.DateTime:
			// A date is turned into its serial number under the Date1904 setting before the range
			// check.
			code = (int)CellsHelper.GetDoubleFromDateTime((DateTime)value, Workbook.Settings.Date1904);
			if (code <= 0 || code > 255)
			{
				return ErrorType.Value;
			}
			break;
		}
		return ((char)code).ToString();
	}

	/// <summary>
	/// Needs 2 to 30 arguments, and only the chosen child is evaluated. The first argument is
	/// normalized, and then a null, error or string value ends the call. CHOOSE(2, "a", "b") has
	/// three children, so index 2 picks "b". Index 3 is not below the child count of 3 and gives
	/// ErrorType.Value.
	/// </summary>
	private object EvaluateChoose(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() == null || node.GetChildren().Count < 2 || node.GetChildren().Count > 30)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		object value = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		if (value == null)
		{
			return ErrorType.Value;
		}
		value = ValueConverter.NormalizeValue(value, Workbook.Settings.Date1904);
		if (value is ErrorType)
		{
			return value;
		}
		if (value is string)
		{
			return ErrorType.Value;
		}
		// The index is truncated toward zero, so 2.9 picks the same child as 2.
		int index = (int)App.Helpers.ValueConverter.ToDouble(value);
		if (index <= 0)
		{
			return ErrorType.Value;
		}
		if (index >= node.GetChildren().Count)
		{
			return ErrorType.Value;
		}
		return EvaluateNode((FormulaNode)node.GetChildren()[index], cell);
	}

	/// <summary>
	/// Needs exactly two arguments. A null number or a null significance returns 0.0 at once. A
	/// zero number or a zero significance also returns 0.0. A positive number with a negative
	/// significance gives ErrorType.Number. Otherwise the quotient is rounded up and multiplied
	/// back.
	/// </summary>
	private object EvaluateCeiling(FormulaNode node, Cell cell)
	{
		if (node.GetChildren().Count != 2)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		object numberValue = EvaluateNode((FormulaNode)node.GetChildren()[0], cell);
		if (numberValue == null)
		{
			return 0.0;
		}
		numberValue = ValueConverter.NormalizeValue(numberValue, Workbook.Settings.Date1904);
		if (numberValue is ErrorType)
		{
			return numberValue;
		}
		double number = (double)numberValue;
		object significanceValue = EvaluateNode((FormulaNode)node.GetChildren()[1], cell);
		if (significanceValue == null)
		{
			return 0.0;
		}
		significanceValue = ValueConverter.NormalizeValue(significanceValue, Workbook.Settings.Date1904);
		if (significanceValue is ErrorType)
		{
			return significanceValue;
		}
		double significance = (double)significanceValue;
		if (number == 0.0 || significance == 0.0)
		{
			return 0.0;
		}
		// CEILING(4.3, 0.5): 8.6 rounds up to 9, giving 4.5. CEILING(-4.3, -0.5) also gives 9
		// multiples, so the result is -4.5. CEILING(-4.3, 1) gives Math.Ceiling(-4.3) = -4.
		double multiples = Math.Ceiling(number / significance);
		if (number > 0.0 && significance < 0.0)
		{
			return ErrorType.Number;
		}
		return multiples * significance;
	}

	/// <summary>
	/// Needs 1 to 30 arguments. result starts true and becomes false on any zero number or FALSE.
	/// count records the arguments that supplied a logical value, and if none did the result is
	/// ErrorType.Value. An error argument is returned even after result has become false, because
	/// the error test comes before the result test.
	/// </summary>
	private object EvaluateAnd(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() == null || node.GetChildren().Count == 0)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		if (node.GetChildren().Count > 30)
		{
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
		}
		int count = 0;
		object value = null;
		bool result = true;
		for (int i = 0; i < node.GetChildren().Count; i++)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[i];
			value = EvaluateNode(child, cell);
			if (value == null)
			{
				// A null value whose first token byte is 22 counts as an argument and makes the
				// result false. Any other null argument is ignored.
				if (child.GetTokens()[0] == 22)
				{
					result = false;
					count++;
				}
				continue;
			}
			if (value is ErrorType)
			{
				return value;
			}
			if (result)
			{
				switch (Type.GetTypeCode(value.GetType()))
				{
				case TypeCode.DateTime:
					break;
				case TypeCode.Double:
					if ((double)value == 0.0)
					{
						result = false;
					}
					break;
				case TypeCode.Int32:
					if ((int)value == 0)
					{
						result = false;
					}
					break;
				case TypeCode.Boolean:
					if (!(bool)value)
					{
						result = false;
					}
					break;
				case TypeCode.String:
					// Text from a child whose first token byte is 34, or whose first token
					// ValueConverter.IsTextOperator accepts, is skipped without counting. Any
					// other text gives ErrorType.Value.
					if (child.GetTokens()[0] == 34 || ValueConverter.IsTextOperator(child.GetTokens()[0]))
					{
						continue;
					}
					return ErrorType.Value;
				default:
				{
					if (!(value is Array))
					{
						continue;
					}
					// An array is read as a jagged array: each outer element is cast to Array and
					// its items are scanned. Null rows and null items are skipped.
					Array rows = (Array)value;
					bool hasValues = false;
					for (int j = 0; j < rows.Length; j++)
					{
						Array items;
						if ((items = (Array)rows.GetValue(j)) == null)
						{
							continue;
						}
						for (int k = 0; k < items.Length; k++)
						{
							object item;
							if ((item = items.GetValue(k)) == null)
							{
								continue;
							}
							if (item is ErrorType)
							{
								return item;
							}
							// Once result is false, later items are still checked for errors but
							// no longer decide anything.
							if (!result)
							{
								continue;
							}
							switch (Type.GetTypeCode(item.GetType()))
							{
							case TypeCode.Int32:
								if ((int)item == 0)
								{
									result = false;
								}
								hasValues = true;
								break;
							case TypeCode.Boolean:
								if (!(bool)item)
								{
									result = false;
								}
								hasValues = true;
								break;
							case TypeCode.Double:
								if ((double)item == 0.0)
								{
									result = false;
								}
								hasValues = true;
								break;
							}
						}
					}
					// The array counts as an argument only when at least one int, bool or double
					// item was seen while result was still true.
					if (hasValues)
					{
						count++;
					}
					continue;
				}
				}
			}
			// Reached for every date, number and boolean argument. It is also reached for every
			// non-null, non-error argument once result is false, since the type switch is skipped
			// then.
			count++;
		}
		if (count == 0)
		{
			return ErrorType.Value;
		}
		return result;
	}
}
