/*
 * Turns single formula token nodes into values. The first byte of each node picks a case in
 * EvaluateToken. Literal cases (strings, booleans, error codes, integers, doubles, array
 * constants) read their value straight from the token bytes. Reference and name cases work out
 * coordinates and pass them to ResolveFunctionValue for one cell or to CalculateRange for an area.
 * Names are resolved from their stored cell area first, then by evaluating their RefersTo tree,
 * and last by EvaluateNamedReference, which reads the name text as a cell address. Parent labels
 * such as COUNT, SUM, OFFSET and ISERROR change what some cases return.
 */
using System;
using System.Text;
using App.Formatting.Tokens;
using App.Calculation;
using TableReferences;
using RangeModels;
using Aspose.Cells;

namespace App.Formulas
{
	internal partial class FormulaEvaluator
	{
		/// <summary>
		/// Sends the three values and the formula index from the cell's value to the listener. This
		/// happens only when the mode is Default and a calc chain is being built, and a null cell
		/// is skipped. The cell's value must be a CellFormula or the cast throws.
		/// </summary>
		internal void ApplyRangeShift(Cell cell, int first, int second, int third)
		{
			if (this.calculationMode == CalculationMode.Default && this.createCalcChain)
			{
				if (cell != null)
				{
					cell.cells.formulas.Listener.RegisterCell(((CellFormula) cell.cellValue.Value).Index, first, second, third);
				}
			}
		}

		/// <summary>
		/// Used for a name that has no area and no usable formula text. When the workbook reads
		/// names as cells, the name text with its '$' signs removed is parsed as an address and
		/// resolved on the first sheet of the given extern sheet. If the text is not an address or
		/// the sheet index is out of range, the result is the #NAME error.
		/// </summary>
		private object EvaluateNamedReference(Name name, FormulaNode node, Cell cell, int externSheetIndex)
		{
			if (this.Workbook.ReadsNamesAsCells())
			{
				string text = name.Text;
				text = text.Replace("$", "");
				int row;
				int column;
				if (ValueConverter.CellNameToIndex(text, out row, out column))
				{
					this.Workbook.Worksheets.GetFormulaManager().GetExternSheetBook(externSheetIndex);
					int sheetIndex = this.Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(externSheetIndex);
					if (sheetIndex < this.Workbook.Worksheets.Count && sheetIndex >= 0)
					{
						// When PointsToFormulaHeader is true, the relative parts of the address
						// move by the cell's offset from the reference that GetReference reads
						// from the stored tokens. Otherwise the address is used exactly as
						// written.
						if (cell.PointsToFormulaHeader())
						{
							int baseRow;
							int baseColumn;
							this.Workbook.Worksheets.Formula.GetReference(cell.GetStoredTokens(), out baseRow, out baseColumn);
							// A leading '$' marks the column as absolute. Without one, the column
							// moves by the distance from the base column.
							if (name.Text.IndexOf('$') != 0)
							{
								column += cell.Column - baseColumn;
							}
							// A '$' after position 0 marks the row as absolute, so "$B2" and "B2"
							// shift the row, while "B$2" and "$B$2" keep it fixed. Example: name
							// "B2", base row 0, cell row 4 gives row 1 + 4 = 5.
							if (name.Text.LastIndexOf('$') <= 0)
							{
								row += cell.Row - baseRow;
							}
							return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, row, column);
						}
						return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, row, column);
					}
				}
			}
			return ErrorType.Name;
		}

		/// <summary>
		/// The values of an array constant, whose elements are scalar token nodes.
		/// </summary>
		private object[][] EvaluateArrayConstant(FormulaNode[][] elements, Cell cell)
		{
			// The result keeps the jagged shape of the input, so values[i][j] comes from
			// elements[i][j]. Each element is evaluated with the same cell.
			object[][] values = new object[elements.Length][];
			for (int i = 0; i < elements.Length; i++)
			{
				values[i] = new object[elements[i].Length];
				for (int j = 0; j < elements[i].Length; j++)
				{
					values[i][j] = this.EvaluateNode(elements[i][j], cell);
				}
			}
			return values;
		}

		private object EvaluateToken(FormulaNode node, Cell cell)
		{
			// Codes in one group, such as 35/67/99, share a branch, and 67 and 101 are checked
			// again inside for their own behaviour. Most unresolvable references return ErrorType
			// values instead of throwing.
			switch (node.GetTokens()[0])
			{
			case 23:
				// Bit 0 of byte 2 picks the decoding of the bytes from offset 3. When the bit is
				// clear they go to the compressed-string reader, and when it is set they are
				// decoded as UTF-16 little-endian.
				if ((node.GetTokens()[2] & 1) == 0)
				{
					return CompressedStringReader.ReadCompressed(node.GetTokens(), 3, node.GetTokens().Length - 3);
				}
				return Encoding.Unicode.GetString(node.GetTokens(), 3, node.GetTokens().Length - 3);

			case 24:
			{
				// Byte 1 picks one of three sub-forms here, and any other value gives #REF.
				if (node.GetTokens()[1] == 25)
				{
					int offset = 0;
					byte[] array = node.GetTokens();
					int row = 0;
					int column = 0;
					if (cell != null)
					{
						row = cell.Row;
						column = cell.Column;
					}
					// GetRange starts from the current cell's position, or from 0,0 when there is
					// no cell. It returns the extern sheet, start row, column and end row, and a
					// null result gives #REF.
					int[] range = NamedRangeResolver.GetRange(this.Workbook.Worksheets, array, offset, row, column);
					if (range != null)
					{
						int externSheetIndex = range[0];
						int startRow = range[1];
						int columnIndex = range[2];
						int endRow = range[3];
						int sheetIndex = this.Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(externSheetIndex);
						// When bit 3 of byte 5 is set, CalculateRange runs with its last flag
						// true. In both calls rows are cut to 16 bits and the column to 8 bits.
						if ((array[offset + 5] & 8) != 0)
						{
							return this.CalculateRange(node, this.Workbook.Worksheets[sheetIndex], cell, (int) ((ushort) startRow), (int) ((ushort) endRow), (int) ((byte) columnIndex), (int) ((byte) columnIndex), true);
						}
						// For implicit intersection the current cell's row is read. A row outside
						// a one-row range moves onto that row, so range row 7 to 7 read from row 3
						// resolves row 7. A row outside a range of several rows is passed on
						// unchanged.
						if (ValueConverter.IsImplicitIntersection(node))
						{
							int currentRow = cell.Row;
							if (currentRow < startRow || currentRow > endRow)
							{
								if (startRow == endRow)
								{
									currentRow = startRow;
								}
							}
							return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, currentRow, columnIndex);
						}
						return this.CalculateRange(node, this.Workbook.Worksheets[sheetIndex], cell, (int) ((ushort) startRow), (int) ((ushort) endRow), (int) ((byte) columnIndex), (int) ((byte) columnIndex), false);
					}
					return ErrorType.Ref;
				}
				if (node.GetTokens()[1] == 29)
				{
					// A 32-bit link index from byte 2 is looked up in the external link table.
					// When there is no table the result is #REF.
					int linkIndex = BitConverter.ToInt32(node.GetTokens(), 2);
					if (this.Workbook.Worksheets.GetExternalLinkTable() != null)
					{
						return ((ExternalLinkTable) this.Workbook.Worksheets.GetExternalLinkTable()).GetLinkValue(linkIndex);
					}
					return ErrorType.Ref;
				}
				if (node.GetTokens()[1] == 7)
				{
					byte[] array2 = node.GetTokens();
					// The stored row from bytes 2-3 plus one is the first row, and the range runs
					// down to the sheet's MaxRow in the column from byte 4. For example, a stored
					// 4 gives rows 5 to MaxRow.
					int startRow = (int) (BitConverter.ToUInt16(array2, 2)) + 1;
					int columnIndex = (int) (array2[4] & 255);
					return this.CalculateRange(node, cell.cells.GetWorksheet(), cell, startRow, cell.cells.MaxRow, columnIndex, columnIndex, false);
				}
				return ErrorType.Ref;
			}
			case 28:
				return ErrorConverter.FromCode(node.GetTokens()[1]);

			case 29:
				// Any non-zero value in byte 1 is true.
				if (node.GetTokens()[1] != 0)
				{
					return true;
				}
				return false;

			case 30:
				// An unsigned 16-bit value from byte 1 is returned as a double. Under a COUNT
				// parent the node counts as 1.0 instead of its value.
				if (node.GetParent() == null)
				{
					return (double) BitConverter.ToUInt16(node.GetTokens(), 1);
				}
				switch (node.GetParent().GetLabel())
				{
				case "COUNT":
					return 1.0;
				default:
					return (double) BitConverter.ToUInt16(node.GetTokens(), 1);
				}
			case 31:
				// An 8-byte double from byte 1, again returned as 1.0 under a COUNT parent.
				if (node.GetParent() == null)
				{
					return BitConverter.ToDouble(node.GetTokens(), 1);
				}
				switch (node.GetParent().GetLabel())
				{
				case "COUNT":
					return 1.0;
				default:
					return BitConverter.ToDouble(node.GetTokens(), 1);
				}
			case 32:
			case 64:
			case 96:
				// The first child holds the grid of elements. A node without children gives null.
				if (node.GetChildren() != null && node.GetChildren().Count != 0)
				{
					return this.EvaluateArrayConstant((FormulaNode[][])node.GetChildren()[0], cell);
				}
				return null;

			case 35:
			case 67:
			case 99:
			{
				// An empty name collection returns null before any indexing. The 16-bit index in
				// the tokens is 1-based, so index 1 reads Names[0].
				if (this.Workbook.Worksheets.Names.Count == 0)
				{
					return null;
				}
				ushort nameIndex = BitConverter.ToUInt16(node.GetTokens(), 1);
				Name name = this.Workbook.Worksheets.Names[(int) (nameIndex - 1)];
				int externSheetIndex = 0;
				int startRow = 0;
				int startColumn = 0;
				int endRow = 0;
				int endColumn = 0;
				int[] cellArea;
				// GetCellArea takes the cell's row and column, or 0,0 without a cell. It returns
				// extern sheet, start row, start column, end row and end column, or null when the
				// name has no fixed area.
				if (cell != null)
				{
					cellArea = name.GetCellArea(cell.Row, cell.Column, false);
				}
				else
				{
					cellArea = name.GetCellArea(0, 0, false);
				}
				if (cellArea != null)
				{
					externSheetIndex = cellArea[0];
					startRow = cellArea[1];
					startColumn = cellArea[2];
					endRow = cellArea[3];
					endColumn = cellArea[4];
					int bookIndex = this.Workbook.Worksheets.GetFormulaManager().GetExternSheetBook(externSheetIndex);
					int sheetIndex = this.Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(externSheetIndex);
					// A sheet index below 0 or of 65535 and above gives #REF.
					if (sheetIndex < 0 || sheetIndex >= 65535)
					{
						return ErrorType.Ref;
					}
					// A book other than this workbook goes to ExternalRangeResolver with the
					// shared cache table. A single-cell area is read as one cell and anything
					// larger as an area.
					if (bookIndex != this.Workbook.Worksheets.GetSelfBookIndex())
					{
						if (startRow == endRow && startColumn == endColumn)
						{
							return ExternalRangeResolver.GetCellValue(this.Workbook.Worksheets, bookIndex, sheetIndex, startRow, startColumn);
						}
						return ExternalRangeResolver.GetAreaValues(node, bookIndex, this.Workbook.Worksheets, sheetIndex, startRow, startColumn, endRow, endColumn, this.cacheTable, null);
					}
					else
					{
						if (startRow == endRow && startColumn == endColumn)
						{
							return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, startRow, startColumn);
						}
						// For code 67 in a cell not calculated as an array, a one-row area meets
						// the cell's column and a one-column area meets the cell's row. For
						// example, area B3:F3 read from a cell in column D returns D3. When the
						// cell lies outside the area, the whole area is calculated.
						if (cell != null && !cell.IsCalculatedAsArray() && node.GetTokens()[0] == 67)
						{
							if (startRow == endRow)
							{
								if (cell.Column <= endColumn && cell.Column >= startColumn)
								{
									return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, startRow, cell.Column);
								}
							}
							else if (startColumn == endColumn && cell.Row <= endRow && cell.Row >= startRow)
							{
								return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, (int) ((ushort) cell.Row), startColumn);
							}
						}
						return this.CalculateRange(node, this.Workbook.Worksheets[sheetIndex], cell, startRow, endRow, startColumn, endColumn, false);
					}
				}
				// With no cell area, a RefersTo that is not empty and not '=' is parsed into a
				// tree and evaluated without a cell. A SheetArea result is then resolved like a
				// stored area, and any other result is returned as it is.
				if (name.RefersTo != null && !(name.RefersTo == "") && !(name.RefersTo == "="))
				{
					try
					{
						FormulaNode formulaNode = this.Workbook.Worksheets.Formula.GetNameTree(name, cell);
						object result = this.EvaluateNode(formulaNode, null);
						if (result is SheetArea)
						{
							SheetArea area = (SheetArea) result;
							int areaSheetIndex = area.sheetIndex;
							startRow = area.cellArea.StartRow;
							startColumn = area.cellArea.StartColumn;
							endRow = area.cellArea.EndRow;
							endColumn = area.cellArea.EndColumn;
							if (startRow == endRow && startColumn == endColumn)
							{
								return this.ResolveFunctionValue(node, this.Workbook.Worksheets[areaSheetIndex], cell, startRow, startColumn);
							}
							if (node.GetTokens()[0] == 67 && cell != null && !cell.IsCalculatedAsArray())
							{
								if (startRow == endRow)
								{
									if (cell.Column <= endColumn && cell.Column >= startColumn)
									{
										return this.ResolveFunctionValue(node, this.Workbook.Worksheets[areaSheetIndex], cell, startRow, cell.Column);
									}
								}
								else if (startColumn == endColumn && cell.Row <= endRow && cell.Row >= startRow)
								{
									return this.ResolveFunctionValue(node, this.Workbook.Worksheets[areaSheetIndex], cell, cell.Row, startColumn);
								}
							}
							return this.CalculateRange(node, this.Workbook.Worksheets[areaSheetIndex], cell, startRow, endRow, startColumn, endColumn, false);
						}
						return result;
					}
					catch (Exception ex)
					{
						// The exception is rethrown unless the parent node is ISERROR, in which
						// case #N/A is returned.
						if (node.GetParent() == null || !(node.GetParent().GetLabel() == "ISERROR"))
						{
							throw ex;
						}
						return ErrorType.NA;
					}
				}
				// Only a name with neither an area nor formula text gets here, and
				// externSheetIndex is still 0 at this point.
				return this.EvaluateNamedReference(name, node, cell, externSheetIndex);
			}
			case 36:
			case 68:
			case 100:
			{
				// The row comes from bytes 1-2 and the column from byte 3, both on the cell's own
				// worksheet.
				int row = (int) BitConverter.ToUInt16(node.GetTokens(), 1);
				int col = (int) node.GetTokens()[3];
				if (node.GetParent() != null)
				{
					string label;
					if ((label = node.GetParent().GetLabel()) != null)
					{
						// Under OFFSET or the ':' range operator, the reference is returned as a
						// one-cell SheetArea instead of its value. Under ROWS or COLUMNS it counts
						// as 1.
						if (label == "OFFSET" || label == ":")
						{
							SheetArea area = default(SheetArea);
							area.cellArea.StartRow = row;
							area.cellArea.EndRow = row;
							area.cellArea.StartColumn = col;
							area.cellArea.EndColumn = col;
							area.sheetIndex = cell.cells.GetWorksheet().Index;
							return area;
						}
						if (label == "ROWS" || label == "COLUMNS")
						{
							return 1.0;
						}
					}
				}
				return this.ResolveFunctionValue(node, cell.cells.GetWorksheet(), cell, row, col);
			}
			case 37:
			case 69:
			case 101:
			{
				// Rows come from bytes 1-2 and 3-4, and columns from bytes 5 and 7. Only code 101
				// sets the last flag of CalculateRange.
				int startRow = (int) BitConverter.ToUInt16(node.GetTokens(), 1);
				int endRow = (int) BitConverter.ToUInt16(node.GetTokens(), 3);
				int startColumn = (int) node.GetTokens()[5];
				int endColumn = (int) node.GetTokens()[7];
				return this.CalculateRange(node, cell.cells.GetWorksheet(), cell, startRow, endRow, startColumn, endColumn, node.GetTokens()[0] == 101);
			}
			case 42:
			case 43:
			case 60:
			case 61:
			case 74:
			case 75:
			case 92:
			case 93:
			case 106:
			case 107:
			case 124:
			case 125:
				// Each of these codes returns #REF directly.
				return ErrorType.Ref;

			case 44:
			case 76:
			case 108:
			{
				// ReferenceHelper combines the stored row and column with the current cell's row
				// and column, using byte 4 as the flag byte for both.
				int row2 = ReferenceHelper.ReadRow(node.GetTokens(), 1, cell.Row, node.GetTokens()[4]);
				int col2 = ReferenceHelper.ReadColumn(node.GetTokens(), 3, cell.Column, node.GetTokens()[4]);
				return this.ResolveFunctionValue(node, cell.cells.GetWorksheet(), cell, row2, col2);
			}
			case 45:
			case 77:
			case 109:
			{
				// Bytes 6 and 8 hold the flag bytes for the start corner and the end corner.
				int startRow2 = ReferenceHelper.ReadRow(node.GetTokens(), 1, cell.Row, node.GetTokens()[6]);
				int endRow2 = ReferenceHelper.ReadRow(node.GetTokens(), 3, cell.Row, node.GetTokens()[8]);
				int startColumn2 = ReferenceHelper.ReadColumn(node.GetTokens(), 5, cell.Column, node.GetTokens()[6]);
				int endColumn2 = ReferenceHelper.ReadColumn(node.GetTokens(), 7, cell.Column, node.GetTokens()[8]);
				return this.CalculateRange(node, cell.cells.GetWorksheet(), cell, startRow2, endRow2, startColumn2, endColumn2, false);
			}
			case 57:
			case 89:
			case 121:
			{
				// Bytes 1-2 give the extern sheet and bytes 3-4 a 1-based name index. A name in
				// another book is resolved by ExternalRangeResolver, and a sheet index of -1 gives
				// #REF.
				int externSheetIndex = (int) BitConverter.ToUInt16(node.GetTokens(), 1);
				ushort nameIndex = BitConverter.ToUInt16(node.GetTokens(), 3);
				int bookIndex = this.Workbook.Worksheets.GetFormulaManager().GetExternSheetBook(externSheetIndex);
				int sheetIndex = this.Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(externSheetIndex);
				if (bookIndex != this.Workbook.Worksheets.GetSelfBookIndex())
				{
					return ExternalRangeResolver.GetNameValue(node, this.Workbook.Worksheets, bookIndex, sheetIndex, nameIndex - 1, false, this.cacheTable);
				}
				if (sheetIndex == -1)
				{
					return ErrorType.Ref;
				}
				Name name = this.Workbook.Worksheets.Names[nameIndex - 1];
				int[] cellArea = name.GetCellArea(0, 0, false);
				// The name's area is used only when its own extern sheet points into this
				// workbook. The sheet from that area then replaces the one taken from the token.
				if (cellArea != null && this.Workbook.Worksheets.GetFormulaManager().GetExternSheetBook(cellArea[0]) == this.Workbook.Worksheets.GetSelfBookIndex())
				{
					int startRow = cellArea[1];
					int startColumn = cellArea[2];
					int endRow = cellArea[3];
					int endColumn = cellArea[4];
					sheetIndex = this.Workbook.Worksheets.GetFormulaManager().GetExternSheetFirstSheet(cellArea[0]);
					if (startRow == endRow && startColumn == endColumn)
					{
						return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, startRow, startColumn);
					}
					return this.CalculateRange(node, this.Workbook.Worksheets[sheetIndex], cell, startRow, endRow, startColumn, endColumn, false);
				}
				// Otherwise the name's formula is evaluated with the current cell, where the plain
				// name branch passes null. Missing, empty or '=' text gives #N/A.
				if (name.RefersTo != null && !(name.RefersTo == "") && !(name.RefersTo == "="))
				{
					try
					{
						FormulaNode formulaNode = this.Workbook.Worksheets.Formula.GetNameTree(name, cell);
						return this.EvaluateNode(formulaNode, cell);
					}
					catch (Exception ex)
					{
						if (node.GetParent() == null || !(node.GetParent().GetLabel() == "ISERROR"))
						{
							throw ex;
						}
						return ErrorType.NA;
					}
				}
				return ErrorType.NA;
			}
			case 58:
			case 90:
			case 122:
			{
				int externSheetIndex = (int) BitConverter.ToUInt16(node.GetTokens(), 1);
				// An extern sheet index at or above the formula manager's Count gives #REF. In the
				// key, Major is the book, Minor the first sheet and Revision the last sheet of a
				// span.
				if (externSheetIndex >= this.Workbook.Worksheets.GetFormulaManager().Count)
				{
					return ErrorType.Ref;
				}
				CompositeKey sheetKey = this.Workbook.Worksheets.GetFormulaManager().GetExternSheet(externSheetIndex);
				int bookIndex = sheetKey.Major;
				int sheetIndex = sheetKey.Minor;
				int row = (int) BitConverter.ToUInt16(node.GetTokens(), 3);
				int column = (int) node.GetTokens()[5];
				if (bookIndex != this.Workbook.Worksheets.GetSelfBookIndex())
				{
					return ExternalRangeResolver.GetCellValue(this.Workbook.Worksheets, bookIndex, sheetIndex, row, column);
				}
				if (sheetIndex != -1 && sheetIndex < this.Workbook.Worksheets.Count)
				{
					// Under a SUM parent with a span of several sheets, the cell is read from
					// every sheet into one row. For example, Minor 1 and Revision 3 give the
					// values from sheets 1, 2 and 3. In every other case only the first sheet is
					// read.
					if (sheetKey.Minor != sheetKey.Revision && node.GetParent() != null && node.GetParent().GetLabel() == "SUM")
					{
						object[][] values = new object[1][];
						values[0] = new object[sheetKey.Revision - sheetKey.Minor + 1];
						for (int i = sheetKey.Minor; i <= sheetKey.Revision; i++)
						{
							values[0][i - sheetKey.Minor] = this.ResolveFunctionValue(node, this.Workbook.Worksheets[i], cell, row, column);
						}
						return values;
					}
					return this.ResolveFunctionValue(node, this.Workbook.Worksheets[sheetIndex], cell, row, column);
				}
				return ErrorType.Ref;
			}
			case 59:
			case 91:
			case 123:
			{
				int externSheetIndex = (int) BitConverter.ToUInt16(node.GetTokens(), 1);
				if (externSheetIndex >= this.Workbook.Worksheets.GetFormulaManager().Count)
				{
					return ErrorType.Ref;
				}
				CompositeKey sheetKey = this.Workbook.Worksheets.GetFormulaManager().GetExternSheet(externSheetIndex);
				int bookIndex = sheetKey.Major;
				int sheetIndex = sheetKey.Minor;
				// Rows come from bytes 3-4 and 5-6, and columns from bytes 7 and 9. The book and
				// sheet checks match the single-cell case above.
				int startRow = (int) BitConverter.ToUInt16(node.GetTokens(), 3);
				int endRow = (int) BitConverter.ToUInt16(node.GetTokens(), 5);
				int startColumn = (int) node.GetTokens()[7];
				int endColumn = (int) node.GetTokens()[9];
				if (bookIndex != this.Workbook.Worksheets.GetSelfBookIndex())
				{
					return ExternalRangeResolver.GetAreaValues(node, bookIndex, this.Workbook.Worksheets, sheetIndex, startRow, startColumn, endRow, endColumn, this.cacheTable, null);
				}
				if (sheetIndex >= 0 && sheetIndex < this.Workbook.Worksheets.Count)
				{
					// Under SUM over a sheet span, each sheet's area result becomes one element of
					// a single row.
					if (sheetKey.Minor != sheetKey.Revision && node.GetParent() != null && node.GetParent().GetLabel() == "SUM")
					{
						object[][] values = new object[1][];
						values[0] = new object[sheetKey.Revision - sheetKey.Minor + 1];
						for (int i = sheetKey.Minor; i <= sheetKey.Revision; i++)
						{
							values[0][i - sheetKey.Minor] = this.CalculateRange(node, this.Workbook.Worksheets[i], cell, startRow, endRow, startColumn, endColumn, false);
						}
						return values;
					}
					return this.CalculateRange(node, this.Workbook.Worksheets[sheetIndex], cell, startRow, endRow, startColumn, endColumn, false);
				}
				return ErrorType.Ref;
			}
			default:
				// Any code not listed gives null.
				return null;
			}
		}
	}
}
