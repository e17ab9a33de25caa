/*
 * Evaluates a group of worksheet-function nodes. Each method checks the node's argument count,
 * evaluates the child nodes in order through EvaluateNode, and returns the first error or
 * non-numeric value it meets. Otherwise it passes the values on to AnnuityCalculator,
 * NumericFunctions, TextFunctions or the worksheet value resolvers. Numeric arguments are
 * normalized with the workbook's Date1904 setting, so date serials follow the workbook's date
 * system. An argument count outside a method's accepted range throws a CellsException naming the
 * sheet and cell. The offset method clears the node's label while it evaluates and sets it back to
 * "OFFSET" on most of its exits.
 */
using System;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Calculation;

namespace App.Formulas
{
internal partial class FormulaEvaluator{

    /// <summary>
    /// Takes three to five arguments, each evaluated and normalized in turn. The first one that is
    /// not a double is returned unchanged, so an error in an earlier argument wins over later ones
    /// and later arguments are not evaluated. With only three arguments, BetaInverse receives type
    /// = 0 and p = 1.
    /// </summary>
    private object EvaluatePaymentSchedule(FormulaNode node, Cell cell)
	{
		int num = node.GetChildren().Count;
		if (node.GetChildren() != null && num >= 3 && num <= 5)
		{
			object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
            if (!(value is double))
			{
				return value;
			}
			double startValue = (double)value;
			object value2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
            if (!(value2 is double))
			{
				return value2;
			}
			double endValue = (double)value2;
			double n = 0.0;
			object value3 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904);
            if (!(value3 is double))
			{
				return value3;
			}
			n = (double)value3;
			double type = 0.0;
			// The fourth argument is optional; when it is omitted, type stays 0.0.
			if (num > 3)
			{
				object value4 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[3], cell), this.Workbook.Settings.Date1904);
                if (!(value4 is double))
				{
					return value4;
				}
				type = (double)value4;
			}
			// The fifth argument is optional; when it is omitted, p stays 1.0.
			double p = 1.0;
			if (num > 4)
			{
				object value5 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[4], cell), this.Workbook.Settings.Date1904);
                if (!(value5 is double))
				{
					return value5;
				}
				p = (double)value5;
			}
			return AnnuityCalculator.BetaInverse(startValue, endValue, n, type, p);
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Needs exactly three arguments, all numeric after normalization; any non-double is returned
	/// as the result in place of a computed value.
	/// </summary>
	private object EvaluateThreeArgNumeric(FormulaNode node, Cell cell)
	{
		int num = node.GetChildren().Count;
		if (node.GetChildren() != null)
		{
			if (num == 3)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
                if (!(value is double))
				{
					return value;
				}
				double num2 = (double)value;
				double num3 = 0.0;
				object value2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
                if (!(value2 is double))
				{
					return value2;
				}
				num3 = (double)value2;
				double n = 0.0;
				object value3 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904);
                if (!(value3 is double))
				{
					return value3;
				}
				n = (double)value3;
				// The third argument is truncated toward zero by the int cast: 2.9 becomes 2 and
				// -1.5 becomes -1.
				return AnnuityCalculator.StudentTDistribution(num2, num3, (int)n);
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Needs exactly two arguments; both must normalize to doubles before StudentTInverse is
	/// called, otherwise the offending value is the result.
	/// </summary>
	private object EvaluateTwoArgNumeric(FormulaNode node, Cell cell)
	{
		int num = node.GetChildren().Count;
		if (node.GetChildren() != null)
		{
			if (num == 2)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
                if (!(value is double))
				{
					return value;
				}
				double num2 = (double)value;
				double num3 = 0.0;
				object value2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
                if (!(value2 is double))
				{
					return value2;
				}
				num3 = (double)value2;
				return AnnuityCalculator.StudentTInverse(num2, num3);
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Needs exactly two numeric arguments, passed in order to ChiSquareDistribution; a non-double
	/// argument is returned as is.
	/// </summary>
	private object EvaluateDualNumericPair(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null)
		{
			if (node.GetChildren().Count == 2)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
                if (!(value is double))
				{
					return value;
				}
				double operand = (double)value;
				double num = 0.0;
				object value2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
                if (!(value2 is double))
				{
					return value2;
				}
				num = (double)value2;
				return AnnuityCalculator.ChiSquareDistribution(operand, num);
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Same argument handling as EvaluateDualNumericPair, but the two doubles go to
	/// ChiSquareInverse.
	/// </summary>
	private object EvaluateDualNumericRatio(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null)
		{
			if (node.GetChildren().Count == 2)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
                if (!(value is double))
				{
					return value;
				}
				double operand = (double)value;
				double num = 0.0;
				object value2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
                if (!(value2 is double))
				{
					return value2;
				}
				num = (double)value2;
				return AnnuityCalculator.ChiSquareInverse(operand, num);
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Needs exactly three numeric arguments. Unlike EvaluateThreeArgNumeric, the third is passed
	/// on as a double without truncation.
	/// </summary>
	private object EvaluateThreeArgRounding(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null)
		{
			if (node.GetChildren().Count == 3)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
                if (!(value is double))
				{
					return value;
				}
				double num = (double)value;
				double num2 = 0.0;
				object value2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
                if (!(value2 is double))
				{
					return value2;
				}
				num2 = (double)value2;
				double n = 0.0;
				object value3 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904);
                if (!(value3 is double))
				{
					return value3;
				}
				n = (double)value3;
				return AnnuityCalculator.FDistribution(num, num2, n);
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Same three-argument handling as EvaluateThreeArgRounding, with the doubles passed to
	/// FInverse.
	/// </summary>
	private object EvaluateThreeArgScaling(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null)
		{
			if (node.GetChildren().Count == 3)
			{
				object value = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[0], cell), this.Workbook.Settings.Date1904);
                if (!(value is double))
				{
					return value;
				}
				double num = (double)value;
				double num2 = 0.0;
				object value2 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[1], cell), this.Workbook.Settings.Date1904);
                if (!(value2 is double))
				{
					return value2;
				}
				num2 = (double)value2;
				double n = 0.0;
				object value3 = ValueConverter.NormalizeValue(this.EvaluateNode((FormulaNode)node.GetChildren()[2], cell), this.Workbook.Settings.Date1904);
				if (!(value3 is double))
				{
					return value3;
				}
				n = (double)value3;
				return AnnuityCalculator.FInverse(num, num2, n);
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// opType chooses the operation: 1 calls RoundAwayToDigits, -1 calls TruncateToDigits, 0 calls
	/// RoundToDigits, and any other value yields null. Both arguments are passed on raw, without
	/// normalization, so the callee handles errors and type conversion.
	/// </summary>
	private object EvaluateLookupByMode(FormulaNode node, Cell cell, int opType)
	{
		if (node.GetChildren() != null)
		{
			if (node.GetChildren().Count == 2)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[0];
				object value = this.EvaluateNode(child, cell);
				child = (FormulaNode)node.GetChildren()[1];
				object right = this.EvaluateNode(child, cell);
				// Only a jagged object[][] first argument takes the array path, which passes the
				// same opType to ArrayFormulaHelper. A scalar first argument goes to the scalar
				// functions even if the second argument is an array.
				if (value != null && value is object[][])
				{
					return ArrayFormulaHelper.ApplyOperationByMode((object[][])value, right, this.Workbook, opType);
				}
				switch (opType)
				{
				case 1:
					return NumericFunctions.RoundAwayToDigits(value, right, this.Workbook);
				case -1:
					return NumericFunctions.TruncateToDigits(value, right, this.Workbook);
				case 0:
					return NumericFunctions.RoundToDigits(value, right, this.Workbook);
				default:
					return null;
				}
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Converts its single argument to text first, so numbers and booleans reach ToProperCase in
	/// string form. An error from the conversion is returned unchanged.
	/// </summary>
	private object EvaluateTextFromArgument(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null)
		{
			if (node.GetChildren().Count == 1)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[0];
				object value = this.EvaluateNode(child, cell);
				value = ValueConverter.GetStringValue(value);
				if (value is ErrorType)
				{
					return value;
				}
				// The cast relies on GetStringValue giving a string whenever it does not give an
				// ErrorType.
				return TextFunctions.ToProperCase((string)value);
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Repeats the first argument's text a number of times given by the second argument. For
	/// example, "ab" with 3 gives "ababab", a count of 0 gives "", and a negative count gives
	/// #VALUE!.
	/// </summary>
	private object EvaluateRepeatText(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null)
		{
			if (node.GetChildren().Count == 2)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[0];
				object value = this.EvaluateNode(child, cell);
				value = ValueConverter.GetStringValue(value);
				if (value is ErrorType)
				{
					return value;
				}
				child = (FormulaNode)node.GetChildren()[1];
				object value2 = this.EvaluateNode(child, cell);
				// If either the text or the count evaluated to null, the result is null instead of
				// a string.
				if (value != null && value2 != null)
				{
					value2 = ValueConverter.NormalizeValue(value2, this.Workbook.Settings.Date1904);
					if (value2 is ErrorType)
					{
						return value2;
					}
					// The count is truncated toward zero, so 2.7 repeats twice and 0.5 becomes 0,
					// which returns "".
					int num = (int)App.Helpers.ValueConverter.ToDouble(value2);
					if (num == 0)
					{
						return "";
					}
					if (num < 0)
					{
						return ErrorType.Value;
					}
					// The result length is capped at 32767 characters: "abc" with a count of 11000
					// needs 33000 characters and returns #VALUE! without building the string.
					if (((string)value).Length * num > 32767)
					{
						return ErrorType.Value;
					}
					System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
					for (int i = 0; i < num; i++)
					{
						stringBuilder.Append((string)value);
					}
					return stringBuilder.ToString();
				}
				return null;
			}
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Handles three to five arguments: a reference, a row offset, a column offset, and an optional
	/// height and width. It shifts and resizes the reference's CellArea. Depending on the parent
	/// node, it returns either the new area as a SheetArea or the value(s) read from it.
	/// </summary>
	private object EvaluateOffsetReference(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null && node.GetChildren().Count >= 3 && node.GetChildren().Count <= 5)
		{
			FormulaNode child = (FormulaNode)node.GetChildren()[0];
			object obj = this.EvaluateNode(child, cell);
			// An error in the reference argument is returned before the label is touched, so the
			// node keeps its current label.
			if (obj is ErrorType)
			{
				return obj;
			}
			// The label stays empty while the remaining arguments are evaluated. Error exits and
			// value-resolving exits set it back to "OFFSET".
			node.SetLabel("");
			child = (FormulaNode)node.GetChildren()[1];
			object obj2 = this.EvaluateNode(child, cell);
			if (obj2 is ErrorType)
			{
				node.SetLabel("OFFSET");
				return obj2;
			}
			child = (FormulaNode)node.GetChildren()[2];
			object obj3 = this.EvaluateNode(child, cell);
			// Only a SheetArea reference can be shifted. Any other non-error first argument falls
			// through to the end and returns null.
			if (obj is SheetArea)
			{
				SheetArea sheetArea = (SheetArea)obj;
				// The shifted area is stored back into sheetArea.cellArea only on the paths that
				// return the reference itself.
				CellArea cellArea = sheetArea.cellArea;
				int num;
				// A null row offset counts as 0. A double is truncated, a DateTime becomes its
				// serial number under the workbook's date system, and a string is parsed. Any
				// other type gives #VALUE!.
				if (obj2 == null)
				{
					num = 0;
				}
				else
				{
					switch (Type.GetTypeCode(obj2.GetType()))
					{
					case TypeCode.Double:
						num = (int)App.Helpers.ValueConverter.ToDouble(obj2);
						break;
					case TypeCode.DateTime:
						num = (int)CellsHelper.GetDoubleFromDateTime((DateTime)obj2, this.Workbook.Settings.Date1904);
						break;
					case TypeCode.String:
					{
						string text = (string)obj2;
						// The row and column offset strings are both screened with IsNonEmpty.
						// double.Parse may still throw,
						// and that is mapped to #VALUE!.
						if (!NumberParser.IsNonEmpty(text))
						{
							node.SetLabel("OFFSET");
							return ErrorType.Value;
						}
						try
						{
							num = (int)double.Parse(text);
						}
						catch
						{
							node.SetLabel("OFFSET");
							return ErrorType.Value;
						}
						break;
					}
					default:
						node.SetLabel("OFFSET");
						return ErrorType.Value;
					}
				}
				int num2;
				// The column offset follows the same conversion rules as the row offset. Its error
				// check comes here because, unlike the row offset, it was not checked right after
				// evaluation.
				if (obj3 == null)
				{
					num2 = 0;
				}
				else
				{
					if (obj3 is ErrorType)
					{
						node.SetLabel("OFFSET");
						return obj3;
					}
					switch (Type.GetTypeCode(obj3.GetType()))
					{
					case TypeCode.Double:
						num2 = (int)App.Helpers.ValueConverter.ToDouble(obj3);
						break;
					case TypeCode.DateTime:
						num2 = (int)CellsHelper.GetDoubleFromDateTime((DateTime)obj3, this.Workbook.Settings.Date1904);
						break;
					case TypeCode.String:
					{
						string text = (string)obj3;
						if (!NumberParser.IsNonEmpty(text))
						{
							node.SetLabel("OFFSET");
							return ErrorType.Value;
						}
					    try
					    {
					        num2 = (int) double.Parse(text);
					    }
					    catch
					    {
					        node.SetLabel("OFFSET");
					        return ErrorType.Value;
					    }
						break;
					}
					default:
						node.SetLabel("OFFSET");
						return ErrorType.Value;
					}
				}
				// Both corners move by the same offsets. For example, rows 1–2 and columns 1–2
				// shifted by 2 rows and -1 column become rows 3–4 and columns 0–1.
				cellArea.StartRow += num;
				cellArea.EndRow += num;
				cellArea.EndColumn += num2;
				cellArea.StartColumn += num2;
				if (node.GetChildren().Count > 3)
				{
					child = (FormulaNode)node.GetChildren()[3];
					object value = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
                    if (!(value is double))
					{
						node.SetLabel("OFFSET");
						return value;
					}
					// The height is truncated, and 0 gives #REF!. A positive height fixes EndRow
					// from StartRow: StartRow 5 with height 3 gives EndRow 7. A negative height
					// moves StartRow up: StartRow 5 with height -3 gives StartRow 3, and EndRow
					// keeps its shifted value.
					int num3 = (int)App.Helpers.ValueConverter.ToDouble(value);
					if (num3 == 0)
					{
						node.SetLabel("OFFSET");
						return ErrorType.Ref;
					}
					if (num3 > 0)
					{
						cellArea.EndRow = cellArea.StartRow + num3 - 1;
					}
					else
					{
						cellArea.StartRow += num3 + 1;
					}
				}
				if (node.GetChildren().Count > 4)
				{
					child = (FormulaNode)node.GetChildren()[4];
					// When the width child is a parenthesis token it is not evaluated, and the
					// shifted area keeps its original column span.
					if (!child.IsParenToken())
					{
						object value2 = ValueConverter.NormalizeValue(this.EvaluateNode(child, cell), this.Workbook.Settings.Date1904);
                        if (!(value2 is double))
						{
							node.SetLabel("OFFSET");
							return value2;
						}
						// The width follows the height rules along the columns. StartColumn 2 with
						// width 4 gives EndColumn 5; width -2 moves StartColumn to 1; width 0
						// gives #REF!.
						int num4 = (int)App.Helpers.ValueConverter.ToDouble(value2);
						if (num4 == 0)
						{
							node.SetLabel("OFFSET");
							return ErrorType.Ref;
						}
						if (num4 > 0)
						{
							cellArea.EndColumn = cellArea.StartColumn + num4 - 1;
						}
						else
						{
							cellArea.StartColumn += num4 + 1;
						}
					}
				}
				// The bounds check runs before the corners are ordered, so any corner outside
				// columns 0–255 or rows 0–65535 gives #REF!, whichever way the area points.
				if (cellArea.StartColumn < 0 || cellArea.StartColumn > 255 || cellArea.EndColumn < 0 || cellArea.EndColumn > 255 || cellArea.StartRow < 0 || cellArea.StartRow > 65535 || cellArea.EndRow < 0 || cellArea.EndRow > 65535)
				{
					node.SetLabel("OFFSET");
					return ErrorType.Ref;
				}
				// The corners are ordered so that Start is at most End in each dimension before
				// the area is returned or resolved.
				if (cellArea.StartRow > cellArea.EndRow)
				{
					int num5 = cellArea.StartRow;
					cellArea.StartRow = cellArea.EndRow;
					cellArea.EndRow = num5;
				}
				if (cellArea.StartColumn > cellArea.EndColumn)
				{
					int num6 = cellArea.StartColumn;
					cellArea.StartColumn = cellArea.EndColumn;
					cellArea.EndColumn = num6;
				}
				// The parent node decides the result's form. If the parent is of type const_3 and
				// labelled ROW, ROWS, COLUMN or COLUMNS, the shifted area is returned as a
				// reference. If the parent is of another type and its first token byte is 17, the
				// same happens.
				if (node.GetParent() != null)
				{
					if (node.GetParent().Type == FormulaNodeType.const_3)
					{
						string text = node.GetParent().GetLabel();
						if (text != null && (text == "ROW" || text == "ROWS" || text == "COLUMN" || text == "COLUMNS"))
						{
							sheetArea.cellArea = cellArea;
							return sheetArea;
						}
					}
					else if (node.GetParent().GetTokens() != null)
					{
						byte b = node.GetParent().GetTokens()[0];
						if (b == 17)
						{
							sheetArea.cellArea = cellArea;
							return sheetArea;
						}
					}
				}
				else if (cell == null)
				{
					sheetArea.cellArea = cellArea;
					return sheetArea;
				}
				// A single-cell area is read with ResolveFunctionValue, and a larger area is read
				// with ResolveRangeValue against the reference's own worksheet, not necessarily
				// the sheet of the cell being evaluated.
				if (cellArea.StartRow == cellArea.EndRow && cellArea.StartColumn == cellArea.EndColumn)
				{
					// This returns the one-cell area as a reference, with the label restored, when
					// the parent's first token byte is 17 and this node has at least one token.
					if (node.GetParent() != null && node.GetParent().GetTokens() != null && node.GetTokens().Length > 0 && node.GetParent().GetTokens()[0] == 17)
					{
						node.SetLabel("OFFSET");
						sheetArea.cellArea = cellArea;
						return sheetArea;
					}
					object result = this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetArea.sheetIndex], cell, cellArea.StartRow, cellArea.StartColumn);
					node.SetLabel("OFFSET");
					return result;
				}
				else
				{
					object result = this.ResolveRangeValue(node, this.Workbook.Worksheets[sheetArea.sheetIndex], cell, cellArea.StartRow, cellArea.EndRow, cellArea.StartColumn, cellArea.EndColumn);
					node.SetLabel("OFFSET");
					return result;
				}
			}
			node.SetLabel("OFFSET");
			return null;
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Accepts 1 to 30 arguments. It returns true as soon as any argument is a non-zero number, a
	/// true boolean, or an array holding a true boolean. An error argument is returned at once, and
	/// a plain string gives #VALUE!. The result is false if a zero or false value was seen. It is
	/// #VALUE! if no logical value was found at all: (0, TRUE) gives true, (0, null) gives false,
	/// and (null) gives #VALUE!.
	/// </summary>
	private object EvaluateLogicalAnd(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null && node.GetChildren().Count > 0 && node.GetChildren().Count <= 30)
		{
			// flag stays true until some argument yields a zero or false value. At the end it
			// separates "all false" from "nothing usable".
			bool flag = true;
			int i = 0;
			while (i < node.GetChildren().Count)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object obj = this.EvaluateNode(child, cell);
				if (obj != null) {
					if (obj is ErrorType) {
						return obj;
					}

					switch (Type.GetTypeCode(obj.GetType())) {
						case TypeCode.Double:
							// No nonzero double has a magnitude below double.Epsilon, so only 0
							// and -0 count as false here.
							if (Math.Abs((double)obj) < double.Epsilon) {
								flag = false;
							}
							else {
								return true;
							}
							break;
						case TypeCode.Boolean:
							if ((bool)obj) {
								return true;
							}
							flag = false;
							break;
						case TypeCode.String:
							return ErrorType.Value;
						default:
							// Inside arrays only booleans count; numbers, strings, errors and
							// nulls are skipped. Nested arrays are searched exactly one level
							// deep.
							if (obj is Array) {
								Array array = (Array)obj;
								for (int j = 0; j < array.Length; j++) {
									object value = array.GetValue(j);
									if (value != null) if (value is Array) {
											Array array2 = (Array)value;
											for (int k = 0; k < array2.Length; k++) {
												object value2 = array2.GetValue(k);
												if (value2 != null && value2 is bool) {
													if ((bool)value2) {
														return true;
													}
													flag = false;
												}
											}
										} else if (value is bool) {
											if ((bool)value) {
												return true;
											}
											flag = false;
										}
								}
							}
							break;
					}
				}
				i++;
				continue;
			}
			if (!flag)
			{
				return false;
			}
			return ErrorType.Value;
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Accepts 1 to 30 arguments. Each is passed through ToTypedNumber first, and an error is
	/// returned at once. DateTime values are compared as serial numbers, and array arguments
	/// contribute only their double elements. If nothing numeric was found the result is 0.0.
	/// </summary>
	private object EvaluateMaximum(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null && node.GetChildren().Count > 0 && node.GetChildren().Count <= 30)
		{
			double num = 0.0;
			// flag means no value has been taken yet. The first value seeds num, so all-negative
			// input works: (-5, -2) gives -2 rather than the starting 0.
			bool flag = true;
			int i = 0;
			while (i < node.GetChildren().Count)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object obj = ValueConverter.ToTypedNumber(this.EvaluateNode(child, cell), child, this.Workbook.Settings.Date1904);
				if (obj != null)
				{
					if (obj is ErrorType)
					{
						return obj;
					}
					switch (Type.GetTypeCode(obj.GetType()))
					{
					case TypeCode.DateTime:
					{
						double num2 = CellsHelper.GetDoubleFromDateTime((DateTime)obj, this.Workbook.Settings.Date1904);
						if (flag)
						{
							num = num2;
							flag = false;
						}
						else if (num2 > num)
						{
							num = num2;
						}
						break;
					}
					case TypeCode.Double:
					{
						double num2 = (double)obj;
						if (flag)
						{
							num = num2;
							flag = false;
						}
						else if (num2 > num)
						{
							num = num2;
						}
						break;
					}
					}
					if (obj is Array)
					{
						Array array = (Array)obj;
						for (int j = 0; j < array.Length; j++)
						{
							// Each element of an array argument is cast to Array, so the code
							// expects a two-level array such as rows of cells. Null rows are
							// skipped.
							Array array2 = (Array)array.GetValue(j);
							if (array2 != null)
							{
								int k = 0;
								while (k < array2.Length)
								{
									object value = array2.GetValue(k);
									if (value != null && value is double)
									{
										double num3 = (double)value;
										if (flag)
										{
											num = num3;
											flag = false;
										}
										else if (num3 > num)
										{
											num = num3;
										}
									}
									k++;
								}
							}
						}
					}
				}
				i++;
				continue;
			}
			// When every argument was null or held no numbers, the result is 0.0 instead of an
			// error.
			if (flag)
			{
				return 0.0;
			}
			return num;
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Mirrors EvaluateMaximum with the comparison reversed: the first numeric value seeds num,
	/// smaller values replace it, and input with no numbers gives 0.0. For example, (4, 1, 7) gives
	/// 1.
	/// </summary>
	private object EvaluateMinimum(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null && node.GetChildren().Count > 0 && node.GetChildren().Count <= 30)
		{
			double num = 0.0;
			bool flag = true;
			int i = 0;
			while (i < node.GetChildren().Count)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object obj = ValueConverter.ToTypedNumber(this.EvaluateNode(child, cell), child, this.Workbook.Settings.Date1904);
				if (obj != null)
				{
					if (obj is ErrorType)
					{
						return obj;
					}
					switch (Type.GetTypeCode(obj.GetType()))
					{
					case TypeCode.DateTime:
					{
						// Dates are compared by serial number under the workbook's date system, so
						// they compete with plain numbers.
						double num2 = CellsHelper.GetDoubleFromDateTime((DateTime)obj, this.Workbook.Settings.Date1904);
						if (flag)
						{
							num = num2;
							flag = false;
						}
						else if (num2 < num)
						{
							num = num2;
						}
						break;
					}
					case TypeCode.Double:
					{
						double num2 = (double)obj;
						if (flag)
						{
							num = num2;
							flag = false;
						}
						else if (num2 < num)
						{
							num = num2;
						}
						break;
					}
					}
					if (obj is Array)
					{
						Array array = (Array)obj;
						for (int j = 0; j < array.Length; j++)
						{
							// Only double elements inside rows are considered; text, booleans and
							// nulls in arrays are ignored.
							Array array2 = (Array)array.GetValue(j);
							if (array2 != null)
							{
								int k = 0;
								while (k < array2.Length)
								{
									object value = array2.GetValue(k);
									if (value != null && value is double)
									{
										double num3 = (double)value;
										if (flag)
										{
											num = num3;
											flag = false;
										}
										else if (num3 < num)
										{
											num = num3;
										}
									}
									k++;
								}
							}
						}
					}
				}
				i++;
				continue;
			}
			// If no argument or array element gave a number, the result is 0.0.
			if (flag)
			{
				return 0.0;
			}
			return num;
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}

	/// <summary>
	/// Unlike EvaluateMaximum, every value, including array elements, goes through NormalizeValueTextAsZero. The
	/// first error it yields ends the evaluation, and each result is then cast to double.
	/// </summary>
	private object EvaluateMaximumWithText(FormulaNode node, Cell cell)
	{
		if (node.GetChildren() != null && node.GetChildren().Count > 0 && node.GetChildren().Count <= 30)
		{
			double num = 0.0;
			bool flag = true;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode)node.GetChildren()[i];
				object obj = this.EvaluateNode(child, cell);
				if (obj != null)
				{
					if (obj is ErrorType)
					{
						return obj;
					}
					// The elements of an array argument are normalized one by one with text
					// treated as zero. Null elements are passed to the normalizer as well, whereas
					// EvaluateMaximum skips them.
					if (obj is Array)
					{
						Array array = (Array)obj;
						for (int j = 0; j < array.Length; j++)
						{
							Array array2 = (Array)array.GetValue(j);
							if (array2 != null)
							{
								int k = 0;
								while (k < array2.Length)
								{
									object obj2 = array2.GetValue(k);
									obj2 = ValueConverter.NormalizeValueTextAsZero(obj2, this.Workbook.Settings.Date1904);
									if (obj2 is ErrorType)
									{
										return obj2;
									}
									double num2 = (double)obj2;
									if (flag)
									{
										num = num2;
										flag = false;
									}
									else if (num2 > num)
									{
										num = num2;
									}
									k++;
								}
							}
						}
					}
					else
					{
					    // A scalar argument is typed with ToTypedNumber before the text-as-zero
					    // normalization, as in EvaluateMaximum, and then compared.
					    obj = ValueConverter.NormalizeValueTextAsZero(ValueConverter.ToTypedNumber(obj, child, this.Workbook.Settings.Date1904), this.Workbook.Settings.Date1904);
						if (obj is ErrorType)
						{
							return obj;
						}
						double num2 = (double)obj;
						if (flag)
						{
							num = num2;
							flag = false;
						}
						else if (num2 > num)
						{
							num = num2;
						}
					}
				}
			}
			// If no argument gave a value, the result is 0.0, the same as EvaluateMaximum.
			if (flag)
			{
				return 0.0;
			}
			return num;
		}
		throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells.GetWorksheet().Name + ":" + cell.GetCellName());
	}
}
}
