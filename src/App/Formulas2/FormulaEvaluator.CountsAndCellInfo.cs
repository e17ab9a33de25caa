/*
 * Evaluates a set of worksheet functions over a parsed formula tree. Each method takes a
 * FormulaNode and the Cell being calculated, checks its child count, and evaluates the children
 * through EvaluateNode. It folds the results into a double, bool, string, error value or array,
 * and an out-of-range child count throws a CellsException carrying the sheet and cell text.
 * Several methods read the first byte of a child's token array to decide how a value is treated,
 * so the same evaluated double can be summed in one place and merely counted in another.
 * ResolveReference decodes a reference from tokens into row, column, book and sheet, and
 * GetCellInfo builds its answers on it. AverageValues reads and resets the instance's SkippedCount
 * field.
 */
using App.Formatting.Tokens;
using App.Calculation;
using App.Helpers;
namespace App.Formulas2
{
	using System;
	using Aspose.Cells;

	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Walks every child and returns a double total. A double whose child's first token byte is
		/// in the listed set adds its own value; other non-empty values add 1, and nulls and errors
		/// add nothing. Example: children evaluating to true, a DateTime and an error give 1 + 1 +
		/// 0 = 2.
		/// </summary>
		private object SumArguments(FormulaNode node, Cell cell)
		{
			// Between 1 and 255 children are accepted; no child list, zero children or more than
			// 255 all throw.
			if (((node.GetChildren() == null) || (node.GetChildren().Count == 0)) || (node.GetChildren().Count > 0xff))
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			double total = 0.0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(child, cell);
				if (value == null)
				{
					continue;
				}
				switch (Type.GetTypeCode(value.GetType()))
				{
					case TypeCode.Double:
					{
						// addValue chooses between summing the number and counting it as one. A
						// child with null or empty tokens falls through to counting.
						bool addValue = false;
						byte[] tokens = child.GetTokens();
						if ((tokens != null) && (tokens.Length > 0))
						{
							switch (tokens[0])
							{
								case 0x17:
								case 0x18:
								case 0x23:
								case 0x24:
								case 0x25:
								case 0x2d:
								case 0x3b:
								case 0x43:
								case 0x44:
								case 0x45:
								case 0x4d:
								case 0x5b:
								case 0x63:
								case 100:
								case 0x65:
								case 0x6d:
								case 0x7b:
									addValue = true;
									break;
							}
						}
						if (addValue)
						{
							total += (double) value;
						}
						else
						{
							// Example: a double 5.0 from a child whose first token byte is not
							// listed raises total by 1, not by 5.
							total++;
						}
						break;
					}
					case TypeCode.String:
						// Text counts only when NumberParser.IsNonEmpty accepts it.
						if (NumberParser.IsNonEmpty((string) value))
						{
							total++;
						}
						break;
					case TypeCode.Boolean:
					case TypeCode.DateTime:
						total++;
						break;
					default:
						// A jagged array whose first element is a SheetArea is replaced by the
						// result of CollectArguments before CountNumbers counts it. Reading
						// rows[0][0] requires at least one row with one item.
						if (value is object[][])
						{
							object[][] rows = (object[][]) value;
							if (rows[0][0] is SheetArea)
							{
								value = this.CollectArguments(node, cell, rows);
							}
							total += (double) ArrayFormulaHelper.CountNumbers(value);
							break;
						}
						// Any other non-error value counts as one.
						if (!(value is ErrorType))
						{
							total++;
						}
						break;
				}
			}
			return total;
		}

		/// <summary>
		/// Follows the same pattern as SumArguments, with three differences. A SheetArea child is
		/// first expanded through ResolveRange on the worksheet its int_1 field selects, and the
		/// set of token bytes that add the value itself is different. Strings count without any
		/// test, arrays add CountNonEmpty, and other types, errors included, add nothing.
		/// </summary>
		private object SumReferences(FormulaNode node, Cell cell)
		{
			if (((node.GetChildren() == null) || (node.GetChildren().Count == 0)) || (node.GetChildren().Count > 0xff))
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			double total = 0.0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(child, cell);
				if (value is SheetArea)
				{
					SheetArea area = (SheetArea) value;
					// The range bounds passed to ResolveRange come from the area's cellArea_0
					// corners, so the whole rectangle is resolved.
					Worksheet worksheet = this.workbook.Worksheets[area.int_1];
					value = this.ResolveRange(node, worksheet, cell, area.cellArea_0.StartRow, area.cellArea_0.EndRow, area.cellArea_0.StartColumn, area.cellArea_0.EndColumn);
				}
				if (value != null)
				{
					switch (Type.GetTypeCode(value.GetType()))
					{
						case TypeCode.Double:
						{
							bool addValue = false;
							byte[] tokens = child.GetTokens();
							if ((tokens != null) && (tokens.Length > 0))
							{
								switch (tokens[0])
								{
									case 0x18:
									case 0x23:
									case 0x24:
									case 0x25:
									case 0x2c:
									case 0x2d:
									case 0x3a:
									case 0x3b:
									case 0x43:
									case 0x44:
									case 0x45:
									case 0x4c:
									case 0x4d:
									case 90:
									case 0x5b:
									case 0x63:
									case 100:
									case 0x65:
									case 0x6c:
									case 0x6d:
									case 0x7a:
									case 0x7b:
										addValue = true;
										break;
								}
							}
							if (addValue)
							{
								total += (double) value;
							}
							else
							{
								total++;
							}
							break;
						}
						case TypeCode.Boolean:
						case TypeCode.String:
						case TypeCode.DateTime:
							total++;
							break;
						default:
							// Non-array values of any other type, including error values, leave
							// the total unchanged.
							if (value is Array)
							{
								total += (double) ArrayFormulaHelper.CountNonEmpty(value);
							}
							break;
					}
				}
			}
			return total;
		}

		/// <summary>
		/// Returns 1.0 for a null or zero-length string, 0.0 for any other scalar, and for an array
		/// the double from CountBlanks. Only the first child is read, so a node without children
		/// fails on the index.
		/// </summary>
		private object IsBlank(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object value = this.EvaluateNode(child, cell);
			if (value == null)
			{
				return 1.0;
			}
			if (value is Array)
			{
				double count = ArrayFormulaHelper.CountBlanks(value);
				return count;
			}
			if (value is string)
			{
				if (((string) value).Length == 0)
				{
					return 1.0;
				}
				return 0.0;
			}
			return 0.0;
		}

		/// <summary>
		/// Appends each non-null child value to a builder and returns the joined string. The first
		/// error met is returned at once and the text built so far is dropped. Dates become serial
		/// numbers under the workbook's 1904 setting, booleans become TRUE or FALSE, and everything
		/// else uses ToString. Example: "a", true and null give "aTRUE".
		/// </summary>
		private object ConcatenateValues(FormulaNode node, Cell cell)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(child, cell);
				if (value == null)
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
						double dateValue = CellsHelper.GetDoubleFromDateTime((DateTime) value, this.workbook.Settings.Date1904);
						builder.Append(dateValue);
						break;
					case TypeCode.String:
						builder.Append(value.ToString());
						break;
					case TypeCode.Boolean:
						if ((bool) value)
						{
							builder.Append("TRUE");
							break;
						}
						builder.Append("FALSE");
						break;
					default:
						builder.Append(value.ToString());
						break;
				}
			}
			return builder.ToString();
		}

		/// <summary>
		/// Climbs GetParent links from the node's parent toward the root and returns true as soon
		/// as any ancestor's label equals SUMPRODUCT. The node's own label is not tested, and a
		/// node with no parent gives false.
		/// </summary>
		private bool HasSumProductParent(FormulaNode node)
		{
			FormulaNode parent = node.GetParent();
			bool found = false;
			while (parent != null)
			{
				string label = parent.GetLabel();
				if ((label != null) && (label == "SUMPRODUCT"))
				{
					found = true;
				}
				if (found)
				{
					break;
				}
				parent = parent.GetParent();
			}
			if (found)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Requires exactly one child. If that child's token array has more than one byte and
		/// starts with 30 or 0x1f, the method returns 1.0 without evaluating it. Otherwise an error
		/// passes through, an array gives its Length (the row count for object[][]), and a double
		/// is returned unchanged; anything else gives #VALUE!.
		/// </summary>
		private object CountElements(FormulaNode node, Cell cell)
		{
			if ((node.GetChildren() == null) || (node.GetChildren().Count != 1))
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			if (((child.GetTokens() != null) && (child.GetTokens().Length > 1)) && ((child.GetTokens()[0] == 30) || (child.GetTokens()[0] == 0x1f)))
			{
				return 1.0;
			}
			object value = this.EvaluateNode(child, cell);
			if (value is ErrorType)
			{
				return value;
			}
			if (value is Array)
			{
				Array array = (Array) value;
				return (double) array.Length;
			}
			// A null value is not a number, so it gives #VALUE!.
			if (value == null)
			{
				return ErrorType.Value;
			}
			TypeCode typeCode = Type.GetTypeCode(value.GetType());
			if (typeCode == TypeCode.Double)
			{
				return value;
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// With no arguments, returns the calculating cell's row plus one for the ROW label and its
		/// column plus one for any other label. When cell is null it returns the node's tag plus
		/// one instead, so a tag of 4 gives 5.0. A single argument yields a double, array, error or
		/// SheetArea result; more than one argument throws.
		/// </summary>
		private object RowOrColumnNumber(FormulaNode node, Cell cell)
		{
			if ((node.GetChildren() == null) || (node.GetChildren().Count == 0))
			{
				if (cell == null)
				{
					return (double) (node.GetTag() + 1);
				}
				if (node.GetLabel() == "ROW")
				{
					return (double) (cell.Row + 1);
				}
				return (double) (cell.Column + 1);
			}
			if (node.GetChildren().Count > 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			// A child whose first token byte is one of these four values is rejected by throwing
			// rather than evaluated.
			if ((child.GetTokens() != null) && ((((child.GetTokens()[0] == 0x17) || (child.GetTokens()[0] == 0x1d)) || (child.GetTokens()[0] == 30)) || (child.GetTokens()[0] == 0x1f)))
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			object value = this.EvaluateNode(child, cell);
			if (value is ErrorType)
			{
				return value;
			}
			TypeCode typeCode = Type.GetTypeCode(value.GetType());
			if (typeCode == TypeCode.Double)
			{
				return value;
			}
			if (value is SheetArea)
			{
				// For a SheetArea, the start row plus 1 is returned for ROW, and the start
				// column plus 1 for any other label.
				if (node.GetLabel() == "ROW")
				{
					return (((SheetArea) value).cellArea_0.StartRow + 1.0);
				}
				return (((SheetArea) value).cellArea_0.StartColumn + 1.0);
			}
			if (value is Array)
			{
				return value;
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Decodes the reference in a node's token array into {row, column, book index, sheet
		/// index}. The defaults come from the calculating cell (its sheet index, row and column),
		/// and the book index comes from method_32. A null cell leaves row, column and sheet at 0.
		/// The result is null when the first token byte matches no group or when a name has no
		/// range.
		/// </summary>
		private int[] ResolveReference(FormulaNode node, Cell cell)
		{
			int[] result = null;
			int sheetIndex = 0;
			if (cell != null)
			{
				sheetIndex = cell.cells_0.method_11().Index;
			}
			int externSheetIndex = 0;
			int bookIndex = this.workbook.Worksheets.method_32();
			int row = 0;
			int column = 0;
			if (cell != null)
			{
				row = cell.Row;
				column = cell.Column;
			}
			byte[] tokens = node.GetTokens();
			switch (tokens[0])
			{
				// These bytes carry a UInt16 extern sheet index at offset 1, which method_27 maps
				// to book and sheet indexes. The row is an Int32 at offset 3 and the column a
				// 24-bit value at offset 7.
				case 0x3a:
				case 90:
				case 0x7a:
					result = new int[4];
					externSheetIndex = BitConverter.ToUInt16(tokens, 1);
					bookIndex = this.workbook.Worksheets.method_27().method_12(externSheetIndex);
					sheetIndex = this.workbook.Worksheets.method_27().method_13(externSheetIndex);
					result[0] = BitConverter.ToInt32(tokens, 3);
					result[1] = ByteReader.ReadUInt24(tokens, 7);
					result[2] = bookIndex;
					result[3] = sheetIndex;
					break;

				// The extern sheet mapping is the same, but the column is read at offset 11, so
				// four bytes between the row and the column are skipped.
				case 0x3b:
				case 0x5b:
				case 0x7b:
					result = new int[4];
					result[0] = BitConverter.ToInt32(tokens, 3);
					result[1] = ByteReader.ReadUInt24(tokens, 11);
					externSheetIndex = BitConverter.ToUInt16(tokens, 1);
					bookIndex = this.workbook.Worksheets.method_27().method_12(externSheetIndex);
					sheetIndex = this.workbook.Worksheets.method_27().method_13(externSheetIndex);
					result[2] = bookIndex;
					result[3] = sheetIndex;
					break;

				// Row and column are resolved against the calculating cell's row and column, with
				// the byte at offset 6 passed to both readers. Book and sheet keep their defaults.
				case 0x2c:
				case 0x4c:
				case 0x6c:
					result = new int[4];
					result[0] = ByteReader.ReadRowIndex(tokens, 1, row, tokens[6]);
					result[1] = ByteReader.ReadColumnIndex(tokens, 5, column, tokens[6]);
					result[2] = bookIndex;
					result[3] = sheetIndex;
					break;

				// Same relative decoding with the column at offset 9 and the byte at offset 10
				// passed to both readers.
				case 0x2d:
				case 0x4d:
				case 0x6d:
					result = new int[4];
					result[0] = ByteReader.ReadRowIndex(tokens, 1, row, tokens[10]);
					result[1] = ByteReader.ReadColumnIndex(tokens, 9, column, tokens[10]);
					result[2] = bookIndex;
					result[3] = sheetIndex;
					break;

				case 0x23:
				case 0x43:
				case 0x63:
				{
					// The stored name index is one-based, so a stored 1 selects Names[0]. The
					// result points at the named range's first row and column on that range's own
					// worksheet.
					int nameIndex = BitConverter.ToUInt16(tokens, 1) - 1;
					Name name = this.workbook.Worksheets.Names[nameIndex];
					Range range = name.GetRange();
					if (range == null)
					{
						return null;
					}
					result = new int[4];
					result[0] = range.FirstRow;
					result[1] = range.FirstColumn;
					result[2] = bookIndex;
					result[3] = range.Worksheet.Index;
					break;
				}

				// The row is an Int32 at offset 1 and the column a 24-bit value at offset 5, both
				// taken as stored rather than relative to the cell.
				case 0x24:
				case 0x44:
				case 100:
					result = new int[4];
					result[0] = BitConverter.ToInt32(tokens, 1);
					result[1] = ByteReader.ReadUInt24(tokens, 5);
					result[2] = bookIndex;
					result[3] = sheetIndex;
					break;

				// The row is read at offset 1 and the column at offset 9, skipping the four bytes
				// in between.
				case 0x25:
				case 0x45:
				case 0x65:
					result = new int[4];
					result[0] = BitConverter.ToInt32(tokens, 1);
					result[1] = ByteReader.ReadUInt24(tokens, 9);
					result[2] = bookIndex;
					result[3] = sheetIndex;
					break;
			}
			return result;
		}

		/// <summary>
		/// Accepts one or two arguments. The first must evaluate to a string naming the information
		/// wanted, and it is matched after ToUpper. With one argument the answers describe the
		/// calculating cell; with two they describe the reference decoded from the second child.
		/// Unknown keys give an empty string, and other argument counts throw.
		/// </summary>
		private object GetCellInfo(FormulaNode node, Cell cell)
		{
			int count = node.GetChildren().Count;
			switch (count)
			{
				case 1:
				case 2:
				{
					FormulaNode child = (FormulaNode) node.GetChildren()[0];
					object value = this.EvaluateNode(child, cell);
					if (!(value is string))
					{
						return ErrorType.Value;
					}
					string infoType = (string) value;
					switch (infoType.ToUpper())
					{
						case "COL":
						{
							if (count == 1)
							{
								// COL and ROW return boxed int values, one-based, rather than
								// doubles.
								return cell.Column + 1;
							}
							int[] reference = this.ResolveReference((FormulaNode) node.GetChildren()[1], cell);
							if (reference == null)
							{
								// A second argument that ResolveReference cannot decode yields an
								// empty string rather than an error.
								return "";
							}
							return reference[1] + 1;
						}
						case "ROW":
						{
							if (count == 1)
							{
								return cell.Row + 1;
							}
							int[] reference = this.ResolveReference((FormulaNode) node.GetChildren()[1], cell);
							if (reference == null)
							{
								return "";
							}
							return reference[0] + 1;
						}
						case "FILENAME":
						{
							string fileName = this.workbook.FileName;
							if ((fileName == null) || (fileName == ""))
							{
								return "";
							}
							// Example: for Books\Sales.xlsx the last backslash splits the text
							// into Books\[Sales.xlsx] followed by the sheet name. With no
							// backslash, index is -1 and the whole name goes inside the brackets.
							int index = fileName.LastIndexOf('\\');
							System.Text.StringBuilder builder = new System.Text.StringBuilder();
							builder.Append(fileName.Substring(0, index + 1));
							builder.Append('[');
							builder.Append(fileName.Substring(index + 1));
							builder.Append(']');
							if (node.GetChildren().Count == 1)
							{
								builder.Append(cell.cells_0.method_11().Name);
							}
							else
							{
								object target = this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell);
								// Only a SheetArea result selects another sheet's name; any other
								// second argument falls back to the calculating cell's sheet.
								if (target is SheetArea)
								{
									builder.Append(this.workbook.Worksheets[((SheetArea) target).int_1].Name);
								}
								else
								{
									builder.Append(cell.cells_0.method_11().Name);
								}
							}
							return builder.ToString();
						}
						case "ADDRESS":
						{
							if (count == 1)
							{
								// ColumnIndexToName takes a zero-based column, so a cell at column
								// 2, row 4 gives $C$5.
								return "$" + CellsHelper.ColumnIndexToName(cell.Column) + "$" + (cell.Row + 1).ToString();
							}
							int[] reference = this.ResolveReference((FormulaNode) node.GetChildren()[1], cell);
							if (reference == null)
							{
								return "";
							}
							return "$" + CellsHelper.ColumnIndexToName(reference[1]) + "$" + (reference[0] + 1).ToString();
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
							// targetCell stays null when the reference is missing, belongs to
							// another book, or has a sheet index outside the collection, and the
							// CellInfoFunctions helpers then receive null.
							Cell targetCell = null;
							if (node.GetChildren().Count > 1)
							{
								int[] reference = this.ResolveReference((FormulaNode) node.GetChildren()[1], cell);
								if (reference != null)
								{
									int bookIndex = reference[2];
									int sheetIndex = reference[3];
									if ((bookIndex == this.workbook.Worksheets.method_32()) && ((sheetIndex >= 0) && (sheetIndex < this.workbook.Worksheets.Count)))
									{
										if (infoType.ToUpper() == "WIDTH")
										{
											// Rounds the column width half up by adding 0.5 and
											// truncating: 8.43 gives 8.0 and 8.5 gives 9.0.
											return (double) (int) (this.workbook.Worksheets[sheetIndex].Cells.GetColumnWidth(reference[1]) + 0.5);
										}
										targetCell = this.workbook.Worksheets[sheetIndex].Cells.Rows.Accessor.GetCell(reference[0], reference[1]);
									}
								}
							}
							else
							{
								targetCell = cell;
							}
							switch (infoType.ToUpper())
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
			}
			throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
		}

		/// <summary>
		/// Turns the first argument into a character code from 1 to 255 and returns it as a
		/// one-character string. Doubles are truncated, and dates are truncated via their serial
		/// number. Text must pass IsNonEmpty and double.Parse, and true counts as 1. Errors pass
		/// through; false, null, other types and codes out of range give #VALUE!. Example: 65.9
		/// truncates to 65 and returns "A".
		/// </summary>
		private object ConvertToChar(FormulaNode node, Cell cell)
		{
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object value = this.EvaluateNode(child, cell);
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
				case TypeCode.Double:
					code = (int) App.Helpers.ValueConverter.ToDouble(value);
					if ((code <= 0) || (code > 0xff))
					{
						return ErrorType.Value;
					}
					break;

				case TypeCode.DateTime:
					code = (int) CellsHelper.GetDoubleFromDateTime((DateTime) value, this.workbook.Settings.Date1904);
					if ((code <= 0) || (code > 0xff))
					{
						return ErrorType.Value;
					}
					break;

				case TypeCode.String:
				{
					string text = (string) value;
					if (NumberParser.IsNonEmpty(text))
					{
						try
						{
							// A parse exception is caught and becomes #VALUE! instead of escaping
							// the evaluator.
							code = (int) double.Parse(text);
							if ((code <= 0) || (code > 0xff))
							{
								return ErrorType.Value;
							}
						}
						catch
						{
							return ErrorType.Value;
						}
						break;
					}
					return ErrorType.Value;
				}
				case TypeCode.Boolean:
					if (!((bool) value))
					{
						return ErrorType.Value;
					}
					code = 1;
					break;

				default:
					return ErrorType.Value;
			}
			return ((char) code).ToString();
		}

		/// <summary>
		/// Needs 2 to 255 children: the first is an index and the rest are choices. The index is
		/// normalized under the 1904 setting and truncated, then picks the child at that position,
		/// so 1 selects the second child. Only the chosen child is evaluated. Zero, negatives, text
		/// and indexes past the last choice give #VALUE!. Example: 2.7 truncates to 2 and returns
		/// the third child's value.
		/// </summary>
		private object ChooseValue(FormulaNode node, Cell cell)
		{
			if (((node.GetChildren() == null) || (node.GetChildren().Count < 2)) || (node.GetChildren().Count > 0xff))
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			object value = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			if (value == null)
			{
				return ErrorType.Value;
			}
			value = App.Calculation.ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (value is ErrorType)
			{
				return value;
			}
			if (value is string)
			{
				return ErrorType.Value;
			}
			int index = (int) App.Helpers.ValueConverter.ToDouble(value);
			if (index <= 0)
			{
				return ErrorType.Value;
			}
			if (index < node.GetChildren().Count)
			{
				return this.EvaluateNode((FormulaNode) node.GetChildren()[index], cell);
			}
			return ErrorType.Value;
		}

		/// <summary>
		/// Takes exactly two arguments, the number and the significance, and a null for either
		/// returns 0.0. Each value is normalized and cast to double. The number goes through
		/// RoundToSignificant, is divided by the significance, raised with Math.Ceiling and
		/// multiplied back. Example: if the rounded number is 2.5 and the significance 1,
		/// Ceiling(2.5) = 3 gives 3.0.
		/// </summary>
		private object CeilingValue(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 2)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			object first = this.EvaluateNode((FormulaNode) node.GetChildren()[0], cell);
			if (first == null)
			{
				return 0.0;
			}
			first = App.Calculation.ValueConverter.NormalizeValue(first, this.workbook.Settings.Date1904);
			if (first is ErrorType)
			{
				return first;
			}
			double number = (double) first;
			object second = this.EvaluateNode((FormulaNode) node.GetChildren()[1], cell);
			if (second == null)
			{
				return 0.0;
			}
			second = App.Calculation.ValueConverter.NormalizeValue(second, this.workbook.Settings.Date1904);
			if (second is ErrorType)
			{
				return second;
			}
			double significance = (double) second;
			// A zero number or zero significance gives 0.0. A positive number with a negative
			// significance gives #NUM!, which is checked after the division.
			if ((number != 0.0) && (significance != 0.0))
			{
				double multiple = Math.Ceiling((NumericFunctions.RoundToSignificant(number) / significance));
				if ((number > 0.0) && (significance < 0.0))
				{
					return ErrorType.Number;
				}
				return (multiple * significance);
			}
			return 0.0;
		}

		/// <summary>
		/// Evaluates 1 to 255 arguments and returns the first error met. It returns true unless a
		/// counted argument is false or zero. counted tracks arguments that supplied a value; if
		/// none did, the result is #VALUE!. Once result is false, later scalars are counted without
		/// being tested, and errors are still returned.
		/// </summary>
		private object LogicalAnd(FormulaNode node, Cell cell)
		{
			if ((node.GetChildren().Count == 0) || (node.GetChildren().Count > 0xff))
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			int counted = 0;
			object value = null;
			bool result = true;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode) node.GetChildren()[i];
				value = this.EvaluateNode(child, cell);
				if (value == null)
				{
					// A null from a child whose first token byte is 0x16 counts as a false
					// argument; other nulls are ignored entirely.
					if (child.GetTokens()[0] == 0x16)
					{
						result = false;
						counted++;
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
						// A DateTime is counted and treated as true without a test.
						case TypeCode.DateTime:
							break;

						case TypeCode.Double:
							if (((double) value) == 0.0)
							{
								result = false;
							}
							break;

						case TypeCode.Int32:
							if (((int) value) == 0)
							{
								result = false;
							}
							break;

						case TypeCode.Boolean:
							if (!((bool) value))
							{
								result = false;
							}
							break;

						case TypeCode.String:
							// Text from a child whose first token byte passes IsTextOperator is
							// skipped without counting; any other text gives #VALUE!.
							if (App.Calculation.ValueConverter.IsTextOperator(child.GetTokens()[0]))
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
							// Arrays are walked as rows of items. Booleans, doubles and ints
							// decide the result and mark the argument as counted. Nulls and other
							// types are ignored, and an error item is returned at once. After
							// result turns false, items are only scanned for errors, so {{"x"}}
							// counts nothing while {{true, "x"}} counts and stays true.
							Array array = (Array) value;
							bool hasLogical = false;
							for (int k = 0; k < array.Length; k++)
							{
								Array row = (Array) array.GetValue(k);
								if (row == null)
								{
									continue;
								}
								for (int m = 0; m < row.Length; m++)
								{
									object item = row.GetValue(m);
									if (item == null)
									{
										continue;
									}
									if (item is ErrorType)
									{
										return item;
									}
									if (result)
									{
										switch (Type.GetTypeCode(item.GetType()))
										{
											case TypeCode.Boolean:
												if (!((bool) item))
												{
													result = false;
												}
												hasLogical = true;
												break;

											case TypeCode.Double:
												if (((double) item) == 0.0)
												{
													result = false;
												}
												hasLogical = true;
												break;

											case TypeCode.Int32:
												if (((int) item) == 0)
												{
													result = false;
												}
												hasLogical = true;
												break;
										}
									}
								}
							}
							if (hasLogical)
							{
								counted++;
							}
							continue;
						}
					}
				}
				counted++;
			}
			if (counted == 0)
			{
				return ErrorType.Value;
			}
			return result;
		}

		/// <summary>
		/// Sums numeric values from every argument and divides by how many were taken. Jagged array
		/// arguments contribute only their date items (as serial numbers) and double items, and an
		/// error item is returned at once. Other values go through ValueConverter.ToNumber, and an
		/// error there is returned. If nothing is counted the result is #DIV/0!. Example: 2, 4 and
		/// {{6, "a"}} give 12 / 3 = 4.0.
		/// </summary>
		private object AverageValues(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count == 0)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			double sum = 0.0;
			int count = 0;
			for (int i = 0; i < node.GetChildren().Count; i++)
			{
				FormulaNode child = (FormulaNode) node.GetChildren()[i];
				object value = this.EvaluateNode(child, cell);
				if (value != null)
				{
					if (value is object[][])
					{
						foreach (object[] row in (object[][]) value)
						{
							if (row != null)
							{
								for (int j = 0; j < row.Length; j++)
								{
									object item = row[j];
									if (item != null)
									{
										if (item is ErrorType)
										{
											return item;
										}
										switch (Type.GetTypeCode(item.GetType()))
										{
											case TypeCode.DateTime:
												sum += CellsHelper.GetDoubleFromDateTime((DateTime) item, this.workbook.Settings.Date1904);
												count++;
												break;

											case TypeCode.Double:
												sum += (double) item;
												count++;
												break;
										}
									}
								}
							}
						}
					}
					else
					{
						if (value is ErrorType)
						{
							return value;
						}
						bool convertText = true;
						if (child.GetTokens() != null)
						{
							byte token = child.GetTokens()[0];
							// Text conversion is turned off when the child's first token byte is
							// one of these five values.
							if ((((token == 0x0b) || (token == 0x17)) || (token == 0x1d)) || ((token == 0x21) || (token == 0x22)))
							{
								convertText = false;
							}
						}
						value = App.Calculation.ValueConverter.ToNumber(this.workbook, value, convertText, this.workbook.Settings);
						if (value is ErrorType)
						{
							return value;
						}
						sum += (double) value;
						// Whatever SkippedCount holds at this point raises the divisor: with
						// SkippedCount 2, a value of 6 adds 6 to sum and 3 to count.
						count += this.SkippedCount + 1;
					}
					// Resetting after each non-null argument keeps one argument's SkippedCount
					// from adding to the next argument's count.
					this.SkippedCount = 0;
				}
			}
			if (count == 0)
			{
				return ErrorType.Div;
			}
			sum /= (double) count;
			this.SkippedCount = 0;
			return sum;
		}

		/// <summary>
		/// Takes exactly one argument and normalizes it under the 1904 setting. A double yields its
		/// cosine with the input in radians, and any other normalized value, errors included, is
		/// returned as it is.
		/// </summary>
		private object Cosine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object value = this.EvaluateNode(child, cell);
			value = App.Calculation.ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Cos((double) value);
			}
			return value;
		}

		/// <summary>
		/// Follows the same pattern as Cosine, using Math.Sin; for example, 0 gives 0.0.
		/// </summary>
		private object Sine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object value = this.EvaluateNode(child, cell);
			value = App.Calculation.ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (value is double)
			{
				return Math.Sin((double) value);
			}
			return value;
		}

		/// <summary>
		/// Follows Cosine's pattern, but a double with absolute value above 1 gives #NUM!.
		/// Otherwise Math.Acos returns radians from 0 to pi, so 0 gives about 1.5708.
		/// </summary>
		private object ArcCosine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object value = this.EvaluateNode(child, cell);
			value = App.Calculation.ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double) value;
				if (Math.Abs(number) > 1.0)
				{
					return ErrorType.Number;
				}
				return Math.Acos(number);
			}
			return value;
		}

		/// <summary>
		/// Applies the same -1 to 1 range check as ArcCosine, written as an inclusive test.
		/// Math.Asin returns radians from -pi/2 to pi/2, so 1 gives about 1.5708.
		/// </summary>
		private object ArcSine(FormulaNode node, Cell cell)
		{
			if (node.GetChildren().Count != 1)
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula in " + cell.cells_0.method_11().Name + ":" + cell.method_15());
			}
			FormulaNode child = (FormulaNode) node.GetChildren()[0];
			object value = this.EvaluateNode(child, cell);
			value = App.Calculation.ValueConverter.NormalizeValue(value, this.workbook.Settings.Date1904);
			if (value is double)
			{
				double number = (double) value;
				if ((number <= 1.0) && (number >= -1.0))
				{
					return Math.Asin((double) value);
				}
				return ErrorType.Number;
			}
			return value;
		}
	}
}
