/*
 * Holds one cell's formula, as raw text or as parsed tokens, together with its cached result and a
 * byte of state flags, and evaluates it against a calculation context. Calculate picks the path.
 * Cells inside an array go through CalculateArray. A leading token 1 sends evaluation to the
 * header cell's formula body. Anything else is run directly by Evaluate, which hands the result to
 * SetResult. While a cell is being evaluated it sits on the context's stack with type bits 1, and
 * meeting that state again signals a circular reference. IsVolatile and IsSubtotal only become
 * meaningful after ScanTokens has run, because only ScanTokens sets those bits.
 */
namespace App.Formatting.Tokens
{
	using System;
	using System.Collections;
	using System.Runtime.CompilerServices;
	using System.Text;
	using Aspose.Cells;
	using App.Layout;
	using App.Calculation;
	using global::Formulas;
	using ArrayCollections;
	using App.Helpers;
	using ValueConverter = App.Helpers.ValueConverter;

	internal class CellFormula
	{
		/// <summary>
		/// Slot of this formula in the sheet's CellFormulaList; it is -1 until the list assigns
		/// one.
		/// </summary>
		internal int Index;

		internal int Row;

		internal short Column;

		internal CellValueType2 ValueType;

		internal object Value;

		/// <summary>
		/// Bits 0-1 hold the formula type. Bit 2 (4) means calculated, bit 3 (8) inside an array,
		/// bit 4 (16) set once ScanTokens has run, bit 5 (32) a volatile function was seen, bit 6
		/// (64) SUBTOTAL was seen, and bit 7 (128) means Formula holds text rather than tokens.
		/// </summary>
		private byte flags;

		/// <summary>
		/// With bit 7 set, byte 0 is an encoding marker (0 compact, 1 UTF-16) and the rest is the
		/// text. Otherwise the array is the parsed token stream, read from position 0.
		/// </summary>
		internal byte[] Formula;

		internal virtual FormulaInfo GetArrayFormulaObject()
		{
			return null;
		}

		/// <summary>
		/// Null here; Calculate and ScanTokens take null to mean there is no separate formula body
		/// to follow.
		/// </summary>
		internal virtual FormulaInfo GetFormulaObject()
		{
			return null;
		}

		[SpecialName]
		internal bool HasFormulaText()
		{
			return (this.flags & 128) != 0;
		}

		[SpecialName]
		internal string GetFormulaText()
		{
			// Returns null when Formula holds tokens, since there is then no text to decode.
			if ((this.flags & 128) == 0)
			{
				return null;
			}
			string result;
			// Any failure while decoding, including an empty or null array, surfaces as a formula
			// CellsException.
			try
			{
				if (this.Formula[0] == 0)
				{
					result = CompressedStringReader.ReadCompressed(this.Formula, 1, this.Formula.Length - 1);
				}
				else
				{
					result = Encoding.Unicode.GetString(this.Formula, 1, this.Formula.Length - 1);
				}
			}
			catch
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula");
			}
			return result;
		}

		internal void ReparseFormula(WorksheetCollection worksheets, int sheetIndex)
		{
			if ((this.flags & 128) == 0)
			{
				return;
			}
			string text = null;
			try
			{
				if (this.Formula[0] == 0)
				{
					text = CompressedStringReader.ReadCompressed(this.Formula, 1, this.Formula.Length - 1);
				}
				else
				{
					text = Encoding.Unicode.GetString(this.Formula, 1, this.Formula.Length - 1);
				}
			}
			catch
			{
				throw new CellsException(ExceptionType.Formula, "Invalid formula");
			}
			// The current row and column are passed as the cell position. Surrounding whitespace is
			// trimmed before parsing.
			this.Formula = worksheets.Formula.Parse(sheetIndex, this.Row, this.Column, text.Trim(), 0);
			// Clearing bit 7 marks Formula as tokens; without it GetFormulaText would try to
			// decode the token bytes as text.
			this.flags &= 127;
		}

		internal bool IsInArray
		{
			get
			{
				return (this.flags & 8) != 0;
			}
		}

		internal virtual bool IsArrayHeader
		{
			get
			{
				return false;
			}
		}

		[SpecialName]
		internal virtual bool IsSharedHeader()
		{
			return false;
		}

		internal void CopyFrom(CellFormula source)
		{
			// The token array is shared, not copied; Clone replaces it afterwards when it needs a
			// separate copy.
			this.Formula = source.Formula;
			this.flags = source.flags;
			// All flags are taken over first, then only the calculated bit is cleared, so the copy
			// does not count as calculated.
			this.SetCalculated(false);
			this.ValueType = source.ValueType;
			this.Value = source.Value;
		}

		internal virtual bool ReferencesSharedFormula(Cells cells)
		{
			return this.Formula != null && cells.GetWorksheets().Formula.HasToken(2, this.Formula);
		}

		internal virtual bool ReferencesArrayFormula(Cells cells)
		{
			// Cells already inside an array are excluded, because their token 1 only points to
			// their own array's header, as CalculateArray reads it.
			return !this.IsInArray && this.Formula != null && cells.GetWorksheets().Formula.HasToken(1, this.Formula);
		}

		internal virtual bool CalculateDependencies(Cells cells, WorksheetCollection worksheets, Hashtable precedents, Hashtable visited)
		{
			if (this.Formula != null)
			{
				// A token 1 makes the referenced header's formula body decide the answer; the
				// cell's own tokens are checked only when that header cell does not exist.
				if (worksheets.Formula.HasToken(1, this.Formula))
				{
					int row = 0;
					int column = 0;
					worksheets.Formula.GetReference(this.Formula, out row, out column);
					Cell cell = cells.CheckCell(row, column);
					if (cell != null)
					{
						FormulaInfo body = cell.GetFormulaBody();
						byte[] tokens = body.Formula;
						return PrecedentResolver.ContainsPrecedent(tokens, -1, -1, worksheets, precedents, visited);
					}
				}
				if (PrecedentResolver.ContainsPrecedent(this.Formula, -1, -1, worksheets, precedents, visited))
				{
					return true;
				}
			}
			return false;
		}

		internal virtual CellFormula Clone(int row, int column, WorksheetCollection sourceWorksheets, WorksheetCollection destWorksheets, CopyOptions copyOptions)
		{
			CellFormula copy = new CellFormula(row, column);
			copy.CopyFrom(this);
			// Raw text has no references to rebuild, so it is copied byte for byte. Tokens are
			// rebuilt for the destination workbook and then remapped when a reference map is
			// given.
			if ((this.flags & 128) != 0)
			{
				copy.Formula = new byte[this.Formula.Length];
				Array.Copy(this.Formula, 0, copy.Formula, 0, this.Formula.Length);
			}
			else
			{
				copy.Formula = destWorksheets.Formula.CopyTokens(sourceWorksheets.Formula, this.Formula);
				if (copyOptions != null && copyOptions.ReferenceMap != null)
				{
					PrecedentResolver.UpdateReferences(copy.Formula, -1, -1, copyOptions.ReferenceMap, destWorksheets);
				}
			}
			return copy;
		}

		internal void Calculate(CalcContext2 context)
		{
			// Array members compute the whole array through their header, with calculateAll set.
			if (this.IsInArray)
			{
				this.CalculateArray(context, true);
				return;
			}
			this.PrepareContext(context);
			FormulaParser parser = new FormulaParser(context, this.Formula, 0, -1);
			TokenReader reader = parser.GetTokenStream();
			// An empty token stream keeps the old value and marks the cell finished.
			if (!reader.HasMoreTokens())
			{
				this.SetFormulaType(2);
			}
			else if (this.Formula[reader.GetPosition()] == 1)
			{
				AreaToken token = reader.ReadArea(context);
				CellFormula header = this.GetHeader(context.Cells, token.StartRow, token.StartColumn);
				if (header != null && header.GetFormulaObject() != null)
				{
					FormulaInfo body = header.GetFormulaObject();
					context.ArrayArea = body.CellArea;
					parser = new FormulaParser(context, body.Formula, 0, -1);
					this.Evaluate(parser, context);
				}
				else
				{
					if (context.IsLogEnabled())
					{
						ExceptionHelper.Log(context.AppendCellName(null).Append(": Formula with token[01] without header formula").ToString());
					}
					// Without a header body the cell is marked finished and keeps its old value.
					this.SetFormulaType(2);
				}
			}
			else
			{
				this.Evaluate(parser, context);
			}
		}

		internal IExpression GetCalcResult(CalcContext2 context)
		{
			if (this.ValueType == CellValueType2.String)
			{
				return new ResultKind((string)this.Value);
			}
			return FormulaOperations.ToValueNodeFromObject(this.ValueType, this.Value, context);
		}

		internal bool IsNotShared(CalcContext2 context)
		{
			// Type 2 marks a finished cell, so this is true while the cell is fresh or under
			// evaluation.
			return this.GetFormulaType() != 2;
		}

		/// <summary>
		/// Returns true only when the cached value is current, meaning type 0. Meeting type 1 means
		/// the cell was reached again during its own evaluation. That throws unless errors are
		/// ignored, in which case the cell takes 0 and is marked finished, and a
		/// CircularReferenceException ends the cycle's calculations.
		/// </summary>
		internal bool ResolveValue(CalcContext2 context)
		{
			switch (this.GetFormulaType())
			{
			default:
				return false;
			case 0:
				return true;
			case 1:
				if (!context.IgnoreErrors)
				{
					throw new CellsException(ExceptionType.Formula, context.DescribeCircularReference(null).ToString());
				}
				if (context.IsLogEnabled())
				{
					ExceptionHelper.Log(context.DescribeCircularReference(null).ToString());
				}
				this.SetFormulaType(2);
				this.ValueType = CellValueType2.Numeric;
				this.Value = WorkbookDefaults.ZeroDoubleValue;
				throw new CircularReferenceException();
			}
		}

		internal void SetValue(Cell cell, object value)
		{
			CellValue cellValue = new CellValue();
			// When TrySetValue rejects the value, the type it left behind picks the conversion in
			// SetValueFromCellValue.
			if (cellValue.TrySetValue(value, false))
			{
				this.ValueType = cellValue.Type;
				this.Value = cellValue.Value;
				return;
			}
			this.SetValueFromCellValue(cell, cellValue);
		}

		internal void SetValueFromCellValue(Cell cell, CellValue cellValue)
		{
			switch (cellValue.Type)
			{
			case CellValueType2.String:
				this.ValueType = CellValueType2.String;
				this.Value = cellValue.Value;
				return;
			case CellValueType2.Numeric:
			{
				// A Numeric entry here carries a DateTime, which becomes a serial number under the
				// workbook's 1904 setting. A negative serial, for a date before the epoch, is kept
				// as the date's text instead.
				double doubleFromDateTime = CellsHelper.GetDoubleFromDateTime((DateTime)cellValue.Value, cell.Worksheet.Workbook.Settings.Date1904);
				if (doubleFromDateTime < 0.0)
				{
					this.ValueType = CellValueType2.String;
					this.Value = cellValue.Value.ToString();
					return;
				}
				this.ValueType = CellValueType2.Numeric;
				this.Value = doubleFromDateTime;
				return;
			}
			default:
				this.ValueType = CellValueType2.String;
				this.Value = cellValue.Value.ToString();
				return;
			}
		}

		/// <summary>
		/// Row goes into the upper 32 bits and column into the lower; for example row 3, column 5
		/// gives 3 × 4294967296 + 5 = 12884901893.
		/// </summary>
		internal static long MakeKey(int row, int column)
		{
			return (long)row << 32 | (long)column;
		}

		internal static int GetKeyRow(long key)
		{
			return (int)(key >> 32);
		}

		internal static int GetKeyColumn(long key)
		{
			// Keeps the low 32 bits, undoing MakeKey; 12884901893 gives back column 5, and
			// GetKeyRow gives back row 3.
			return (int)(key & 4294967295L);
		}

		/// <summary>
		/// Debug text. Subtotal and volatile markers are only printed once bit 4 shows that
		/// ScanTokens has set those bits.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder(64);
			stringBuilder.Append(CellsHelper.CellIndexToName(this.Row, this.Column));
			stringBuilder.Append(": Flag=");
			stringBuilder.Append(this.GetFormulaType());
			stringBuilder.Append("; Value=");
			stringBuilder.Append(this.Value);
			if (this.IsArrayHeader)
			{
				stringBuilder.Append("; IsArrayHeader");
			}
			else if (this.IsSharedHeader())
			{
				stringBuilder.Append("; IsSharedHeader");
			}
			else if (this.IsInArray)
			{
				stringBuilder.Append("; IsInArray");
			}
			if (this.HasDependencyFlag())
			{
				if (this.IsSubtotal())
				{
					stringBuilder.Append("; IsSubtotal");
				}
				if (this.IsVolatile())
				{
					stringBuilder.Append("; IsVolatile");
				}
			}
			return stringBuilder.ToString();
		}

		internal CellFormula(int row, int column)
		{
			// Index -1 marks a formula not yet placed in a list.
			this.Index = -1;
			this.Row = row;
			// Column is narrowed to short, so it must fit in 16 bits.
			this.Column = (short)column;
		}

		internal CellFormula(int row, int column, byte[] formula) : this(row, column)
		{
			this.Formula = formula;
		}

		/// <summary>
		/// NumberParser.GetStoredBytes returning one byte per character is taken to mean the
		/// compact encoding was enough (marker 0). Otherwise the text is stored as UTF-16 (marker
		/// 1). Either way bit 7 is set to mark the content as raw text.
		/// </summary>
		internal CellFormula(int row, int column, string text) : this(row, column)
		{
			byte[] array = NumberParser.GetStoredBytes(text);
			if (array.Length == text.Length)
			{
				this.Formula = new byte[array.Length + 1];
				Array.Copy(array, 0, this.Formula, 1, array.Length);
				this.Formula[0] = 0;
			}
			else
			{
				array = Encoding.Unicode.GetBytes(text);
				this.Formula = new byte[array.Length + 1];
				Array.Copy(array, 0, this.Formula, 1, array.Length);
				this.Formula[0] = 1;
			}
			this.flags |= 128;
		}

		[SpecialName]
		internal byte GetFormulaType()
		{
			return (byte)(this.flags & 3);
		}

		[SpecialName]
		internal void SetFormulaType(byte type)
		{
			// Clears bits 0-1 (252 = 11111100) before setting them; a type above 3 would spill
			// into the other flags.
			this.flags &= 252;
			this.flags |= type;
		}

		[SpecialName]
		internal bool IsCalculated()
		{
			return (this.flags & 4) != 0;
		}

		[SpecialName]
		internal void SetCalculated(bool value)
		{
			if (value)
			{
				this.flags |= 4;
				return;
			}
			// 251 clears only bit 2, leaving the type and other flags alone.
			this.flags &= 251;
		}

		[SpecialName]
		internal void SetInArray(bool value)
		{
			if (value)
			{
				this.flags |= 8;
				return;
			}
			// 247 clears only bit 3.
			this.flags &= 247;
		}

		[SpecialName]
		internal bool IsVolatile()
		{
			return (this.flags & 32) != 0;
		}

		[SpecialName]
		internal bool IsSubtotal()
		{
			return (this.flags & 64) != 0;
		}

		[SpecialName]
		internal bool HasDependencyFlag()
		{
			return (this.flags & 16) != 0;
		}

		internal void ScanTokens(CalcContext2 context)
		{
			// Bit 4 is set first, so even an early return below counts as scanned.
			this.flags |= 16;
			byte[] array;
			// A separate formula body, when present, is scanned instead of the cell's own tokens.
			if (this.GetFormulaObject() != null)
			{
				array = this.GetFormulaObject().Formula;
			}
			else
			{
				array = this.Formula;
			}
			TokenReader reader = context.CreateTokenReader();
			reader.SetTokens(array, 0, -1);
			while (reader.HasMoreTokens())
			{
				int position = reader.GetPosition();
				switch (array[position])
				{
				// Tokens 1 and 2 point at a header cell. Scanning restarts at position 0 of that
				// header's body, and stops entirely when the header or its body is missing.
				case 1:
				case 2:
				{
					AreaToken area = reader.ReadArea(context);
					CellFormula header = this.GetHeader(context.Cells, area.StartRow, area.StartColumn);
					if (header == null || header.GetFormulaObject() == null)
					{
						return;
					}
					array = header.GetFormulaObject().Formula;
					reader.SetTokens(array, 0, -1);
					break;
				}
				// These codes carry a 16-bit function id right after the code byte, so the token
				// is three bytes long.
				case 33:
				case 65:
				case 97:
					this.MarkFunction((FunctionId)BitConverter.ToUInt16(array, position + 1));
					reader.SetPosition(position + 3);
					break;
				// Here the id starts one byte later and its top bit is masked off; the token is
				// four bytes long.
				case 34:
				case 66:
				case 98:
					this.MarkFunction((FunctionId)(BitConverter.ToUInt16(array, position + 2) & 32767));
					reader.SetPosition(position + 4);
					break;
				default:
					reader.SkipToken();
					break;
				}
			}
		}

		private void MarkFunction(FunctionId function)
		{
			// Only SUBTOTAL and the listed volatile functions change flags; every other function
			// is ignored.
			switch (function)
			{
			case FunctionId.Subtotal:
				this.flags |= 64;
				return;
			case FunctionId.Rand:
			case FunctionId.Now:
			case FunctionId.Offset:
			case FunctionId.Cell:
			case FunctionId.Indirect:
			case FunctionId.Today:
				this.flags |= 32;
				return;
			}
		}

		private CellFormula GetHeader(Cells cells, int row, int column)
		{
			// The cell's own position returns the cell itself without a lookup. Otherwise null
			// comes back when the row has no record, LowerBound finds no index, or the cell found
			// holds no formula.
			if (row == this.Row && column == this.Column)
			{
				return this;
			}
			RowData rowData = cells.Rows.Accessor.GetRecord(row);
			if (rowData == null)
			{
				return null;
			}
			int index = rowData.LowerBound(column);
			if (index < 0)
			{
				return null;
			}
			if (rowData.GetCellType(index) != CellValueType2.Formula)
			{
				return null;
			}
			return (CellFormula)rowData.GetCellValue(index);
		}

		/// <summary>
		/// Computes an array formula from the header named by this cell's first token. With
		/// calculateAll false it may only compute the header's result range, cache it and return it
		/// as an OwnedCellArea. With calculateAll true, or when the result is not a reference,
		/// every formula cell in the area gets its element through ArrayFormulaVisitor and null is
		/// returned. Cached areas are keyed by sheet and header position, so later cells of the
		/// same array reuse the range instead of parsing again.
		/// </summary>
		private OwnedCellArea CalculateArray(CalcContext2 context, bool calculateAll)
		{
			this.PrepareContext(context);
			FormulaTreeBuilder builder = new FormulaTreeBuilder(context);
			TokenReader reader = builder.GetTokenStream();
			reader.SetTokens(this.Formula, 0, -1);
			AreaToken token = reader.ReadArea(context);
			CellFormula header;
			// The header is this cell when the area starts here. Otherwise it is read from the
			// sheet, and a missing or non-formula cell ends with this cell marked finished.
			if (token.StartRow == this.Row && token.StartColumn == (int)this.Column)
			{
				header = this;
			}
			else
			{
				CellValue cellValue = new CellValue();
				cellValue.Column = (short)token.StartColumn;
				cellValue = context.Cells.Rows.Accessor.GetCellAt(token.StartRow, cellValue, 4);
				if (cellValue == null || cellValue.Type != CellValueType2.Formula)
				{
					this.SetFormulaType(2);
					return null;
				}
				header = (CellFormula)cellValue.Value;
			}
			// A cell that is not an array header cannot drive the array, so this cell is marked
			// finished.
			if (!header.IsArrayHeader)
			{
				this.SetFormulaType(2);
				return null;
			}
			// The context moves to the header's position, so the cache key and the evaluation are
			// relative to the header, not to this cell.
			context.Row = token.StartRow;
			context.Column = (short)token.StartColumn;
			FormulaInfo body = header.GetFormulaObject();
			CellArea cellArea = body.CellArea;
			int startRow = cellArea.StartRow;
			int startColumn = cellArea.StartColumn;
			context.InArrayContext = true;
			context.ArrayArea = cellArea;
			long key = Cell.ToCellKey(context.SheetIndex, context.Row, context.Column);
			CellAreaInfo cached = context.GetCachedArea(key);
			ICellIterator values = null;
			if (cached == null)
			{
				IExpression expression = builder.Parse(body.Formula, 0, -1, false);
				int headerType = header.GetFormulaType();
				// Header type 1 means the header is mid-evaluation, so reaching it again is a
				// circular reference. It throws unless errors are ignored; otherwise it is logged
				// and handled like a finished header. A finished header (type 2) without a cached
				// range is only logged.
				if (headerType != 1)
				{
					if (headerType == 2)
					{
						if (context.IsLogEnabled())
						{
							StringBuilder stringBuilder = new StringBuilder();
							stringBuilder.Append("Calculated header without cached result, finish all cells in array formula. Maybe ");
							context.DescribeCircularReference(stringBuilder);
							if (header != this)
							{
								stringBuilder.Append("<-");
								stringBuilder.Append(CellsHelper.CellIndexToName(this.Row, this.Column));
							}
							ExceptionHelper.Log(stringBuilder.ToString());
						}
					}
				}
				else
				{
					if (!context.IgnoreErrors || context.IsLogEnabled())
					{
						StringBuilder stringBuilder = context.DescribeCircularReference(null);
						if (header != this)
						{
							stringBuilder.Append("<-");
							stringBuilder.Append(CellsHelper.CellIndexToName(this.Row, this.Column));
						}
						if (!context.IgnoreErrors)
						{
							throw new CellsException(ExceptionType.Formula, stringBuilder.ToString());
						}
						ExceptionHelper.Log(stringBuilder.ToString());
					}
					headerType = 2;
				}
				// With no parsed expression or a finished header, the whole area goes to
				// ProcessArea with EmptyLayout(2) and nothing is returned.
				if (expression == null || headerType == 2)
				{
					context.Cells.ProcessArea(cellArea, startRow, startColumn, new EmptyLayout(2), false, false);
					return null;
				}
				// The header is pushed and held at type 1 while its range is computed, so any path
				// back into it is caught as circular. Type 0 afterwards marks its range as
				// computed.
				context.PushCell(header);
				header.SetFormulaType(1);
				values = FormulaOperations.GetNodeAsRange(expression, context);
				header.SetFormulaType(0);
				context.PopCell();
				CalcResultType expressionType = expression.GetValueCategory();
				// Only reference, range or name results can be cached. Anything else, or a
				// reference that resolves to plain values, falls back to evaluating every cell.
				if (expressionType == CalcResultType.Reference || expressionType == CalcResultType.Range || expressionType == CalcResultType.Name)
				{
					if (!calculateAll)
					{
						CalcResultType valuesType = values.Kind();
						if (valuesType == CalcResultType.Reference || valuesType == CalcResultType.Range)
						{
							cached = new OwnedCellArea(cellArea, values);
							context.CacheArea(key, cached);
						}
						else
						{
							calculateAll = true;
						}
					}
					// For a multi-cell area, caching is enabled on a degenerate result, a
					// horizontal result spread over more than one row, or a vertical one over more
					// than one column; for example a one-row result filling an area three rows
					// tall.
					if (!cellArea.IsSingleCell() && (values.IsDegenerate() || (values.IsHorizontal() && cellArea.Height > 1) || (values.IsVertical() && cellArea.Width > 1)))
					{
						values = values.EnableCache();
					}
				}
				else
				{
					calculateAll = true;
				}
			}
			// Each formula cell in the area is evaluated at its row and column offset from the
			// area's start.
			if (calculateAll)
			{
				context.Cells.ProcessArea(cellArea, startRow, startColumn, new CellFormula.ArrayFormulaVisitor(context, values, cellArea), false, false);
				values.SetTransposed(true);
				return null;
			}
			if (cached != null)
			{
				return (OwnedCellArea)cached;
			}
			return null;
		}

		private void Evaluate(FormulaParser parser, CalcContext2 context)
		{
			// The cell is pushed and marked 1 before calculation, so a reference back to it
			// reaches ResolveValue's circular case. SetResult marks it 2 afterwards.
			context.PushCell(this);
			this.SetFormulaType(1);
			IExpression result = null;
			if (context.IgnoreErrors)
			{
				try
				{
					result = parser.Calculate();
					if (result != null)
					{
						result = result.Dereference(context);
					}
				}
				catch (CircularReferenceException)
				{
					// Rethrown untouched so every cell of the cycle unwinds. Other failures below
					// are logged and end with this cell popped, marked finished, and its old value
					// kept.
					throw;
				}
				catch (CellsException ex)
				{
					this.HandleCellsException(ex, context);
					return;
				}
				catch (Exception ex2)
				{
					this.HandleException(ex2, context);
					return;
				}
			}
			else
			{
				result = parser.Calculate();
				if (result != null)
				{
					result = result.Dereference(context);
				}
			}
			context.PopCell();
			this.SetResult(result);
		}

		private void HandleCellsException(CellsException exception, CalcContext2 context)
		{
			// Formula-coded exceptions are logged by message alone, while others get their code
			// and the cell name added.
			if (context.IsLogEnabled())
			{
				if (exception.Code == ExceptionType.Formula)
				{
					ExceptionHelper.Log(exception.Message);
				}
				else
				{
					ExceptionHelper.Log(context.AppendCellName(new StringBuilder("CellsException[Code:").Append(exception.Code).Append(",Message:").Append(exception.Message).Append("] for Cell[")).Append("]").ToString());
				}
			}
			this.SetFormulaType(2);
			// Popping here keeps the context stack balanced, because Evaluate returns without
			// reaching its own PopCell.
			context.PopCell();
		}

		private void HandleException(Exception exception, CalcContext2 context)
		{
			if (context.IsLogEnabled())
			{
				ExceptionHelper.Log(context.AppendCellName(new StringBuilder("Error in calculating Cell[")).Append("]: ").Append(ExceptionHelper.Describe(exception)).ToString());
			}
			this.SetFormulaType(2);
			context.PopCell();
		}

		internal void SetResult(IExpression result)
		{
			// Marks the cell finished and stores the result by category. Null becomes the zero
			// double, an error becomes its error code byte, and an invalid number becomes the
			// number error. Any category not handled is logged and stored as zero.
			this.SetFormulaType(2);
			if (result == null)
			{
				this.ValueType = CellValueType2.Numeric;
				this.Value = WorkbookDefaults.ZeroDoubleValue;
				return;
			}
			switch (result.GetValueCategory())
			{
			case CalcResultType.Error:
				this.ValueType = CellValueType2.Error;
				this.Value = ValueConverter.ByteToObject(ErrorConverter.ToErrorCode(((ErrorResult)result).GetErrorType()));
				return;
			default:
				if (ExceptionHelper.IsLogEnabled())
				{
					ExceptionHelper.Log("Unsupported calculated result[type=" + result.GetValueCategory() + ", value=" + result.GetRawValue() + "]");
				}
				this.ValueType = CellValueType2.Numeric;
				this.Value = WorkbookDefaults.ZeroDoubleValue;
				return;
			case CalcResultType.Boolean:
				this.ValueType = CellValueType2.Boolean;
				this.Value = result.GetRawValue();
				return;
			case CalcResultType.String:
				this.ValueType = CellValueType2.String;
				this.Value = result.GetRawValue();
				return;
			case CalcResultType.Number:
				if (((NumberValue)result).IsValid)
				{
					this.ValueType = CellValueType2.Numeric;
					this.Value = result.GetRawValue();
					return;
				}
				this.ValueType = CellValueType2.Error;
				this.Value = ValueConverter.ByteToObject(ErrorConverter.ToErrorCode(ErrorType.Number));
				return;
			}
		}

		private IExpression GetArrayElement(ICellIterator values, CalcContext2 context, int row, int column)
		{
			// Fetches the element at the given offset in value mode. While the element is still
			// not a plain value, it is calculated, turned into a reference and indexed again at
			// the same offset. The loop stops when calculation yields null, or when the reference
			// is degenerate and its cell (0, 0) is the same expression, which would otherwise
			// repeat forever.
			IExpression expression = FormulaOperations.GetRangeNode(values, context, ArgumentKind.Value, row, column);
			while (expression != null && expression.GetValueMode() != ArgumentKind.Value)
			{
				expression = expression.Calculate(context);
				if (expression == null)
				{
					return null;
				}
				values = expression.CreateReference(context, false);
				if (values.IsDegenerate() && values.GetCell(0, 0) == expression)
				{
					break;
				}
				expression = FormulaOperations.GetRangeNode(values, context, ArgumentKind.Value, row, column);
				values.SetTransposed(true);
			}
			return expression;
		}

		private void PrepareContext(CalcContext2 context)
		{
			// Points the context at this cell and resets its state. Calculate and CalculateArray
			// call it first, so no position or array flag carries over from the previous cell.
			context.CurrentCell = this;
			context.State = ContextState.Normal;
			context.Row = this.Row;
			context.Column = this.Column;
			context.InArrayContext = this.IsInArray;
		}

		/// <summary>
		/// Visitor handed to ProcessArea. Each Matches call receives a row and cell index and
		/// evaluates one formula cell's element of the shared result values.
		/// </summary>
		private class ArrayFormulaVisitor : IFormulaEvaluator
		{
			private CalcContext2 context;

			private ICellIterator values;

			private int startRow;

			private int startColumn;

			/// <summary>
			/// Reused as the read buffer for every cell, so no CellValue is allocated per cell.
			/// </summary>
			private CellValue cellValue = new CellValue();

			internal ArrayFormulaVisitor(CalcContext2 context, ICellIterator values, CellArea cellArea)
			{
				this.context = context;
				this.values = values;
				this.startRow = cellArea.StartRow;
				this.startColumn = cellArea.StartColumn;
			}

			public bool Matches(RowData row, int index)
			{
				CellValue current = row.ReadCell(index, this.cellValue, 5);
				// Non-formula cells return false and are left alone. Formula cells return true
				// whenever evaluation returns, including after a caught failure.
				if (current.Type != CellValueType2.Formula)
				{
					return false;
				}
				CellFormula formula = (CellFormula)current.Value;
				this.context.PushCell(formula);
				formula.SetFormulaType(1);
				IExpression result;
				if (this.context.IgnoreErrors)
				{
					try
					{
						// The offsets passed are row.Capacity() minus the area's start row and the
						// cell's column minus the start column.
						result = formula.GetArrayElement(this.values, this.context, row.Capacity() - this.startRow, current.Column - this.startColumn);
						if (result != null)
						{
							result = result.Dereference(this.context);
						}
						formula.SetResult(result);
						this.context.PopCell();
					}
					catch (CircularReferenceException)
					{
						throw;
					}
					catch (CellsException ex)
					{
						formula.HandleCellsException(ex, this.context);
						return true;
					}
					catch (Exception ex2)
					{
						formula.HandleException(ex2, this.context);
						return true;
					}
					return true;
				}
				result = formula.GetArrayElement(this.values, this.context, row.Capacity() - this.startRow, current.Column - this.startColumn);
				if (result != null)
				{
					result = result.Dereference(this.context);
				}
				formula.SetResult(result);
				this.context.PopCell();
				return true;
			}
		}
	}
}
