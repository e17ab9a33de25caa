using System;
using System.Globalization;
using System.Runtime.InteropServices;
using App.Formatting;
using App.Formatting.Tokens;
using App.Layout;
using System.Collections;
using Formulas;

namespace Aspose.Cells
{
	/// <summary>
	/// One cell of a worksheet: its place and its value.
	/// </summary>
	[ComVisible(true)]
	public class Cell
	{
		internal Cells cells;

		private Row row;

		/// <summary>
		/// The cell's position in its row's data.
		/// </summary>
		internal int dataIndex;

		/// <summary>
		/// The stored value: its type (CellValueType2), data and style index. Dates are numbers
		/// shown through a date format, as the file formats keep them.
		/// </summary>
		internal CellValue cellValue = new CellValue();

		internal Cell(Row row, int index)
			: this(row, index, row.rowData.ReadCell(index, new CellValue(), 7), true)
		{
		}

		/// <summary>
		/// A cell at position index of the row's data holding value; with owned the value object
		/// is taken as it is, else copied.
		/// </summary>
		internal Cell(Row row, int index, CellValue value, bool owned)
		{
			this.cells = row.cells;
			this.row = row;
			this.dataIndex = index;
			this.cellValue = owned ? value : new CellValue(value);
		}

		/// <summary>
		/// The text shown for value as a cell of row.
		/// </summary>
		internal static string GetStringValue(Cells cells, RowData row, CellValue value)
		{
			return new Cell(new Row(cells, cells.Rows, row, false), -1, value, false).StringValue;
		}

		/// <summary>
		/// The cell's formula tokens with the cell's area: an array formula's header gives the
		/// whole array's; null for a cell without a formula.
		/// </summary>
		internal FormulaInfo GetFormulaBody()
		{
			CellFormula formula = this.GetCellFormula();
			if (formula == null)
			{
				return null;
			}
			return formula.GetFormulaObject() ?? new FormulaInfo(formula.Formula, CellArea.CreateCellArea(this.Row, this.Column, this.Row, this.Column), false);
		}

		/// <summary>
		/// The formula the row store keeps for the cell; null for a cell without one.
		/// </summary>
		internal CellFormula GetCellFormula()
		{
			return this.cellValue.Type == CellValueType2.Formula ? (CellFormula)this.cellValue.Value : null;
		}

		/// <summary>
		/// The value the cell shows: a formula cell's is its formula's last result.
		/// </summary>
		private CellValue GetResult()
		{
			CellFormula formula = this.GetCellFormula();
			if (formula == null)
			{
				return this.cellValue;
			}
			CellValue result = new CellValue();
			result.Type = formula.ValueType;
			result.Value = formula.Value;
			return result;
		}

		/// <summary>
		/// Reads the value again from the row's data, where the cell may have moved.
		/// </summary>
		internal void UpdateValue()
		{
			this.dataIndex = this.row.cellCollection.IndexOfColumn(this.cellValue.Column);
			this.cellValue = this.row.rowData.ReadCell(this.dataIndex, this.cellValue, 7);
		}

		/// <summary>
		/// Writes the value back to the row's data, keeping the style index stored there: another
		/// Cell object of the same cell may have set it since.
		/// </summary>
		internal void StoreValue()
		{
			this.dataIndex = this.row.cellCollection.IndexOfColumn(this.cellValue.Column);
			this.cellValue.StyleIndex = this.row.rowData.ReadCell(this.dataIndex, new CellValue(), 2).StyleIndex;
			this.row.rowData.WriteCell(this.dataIndex, this.cellValue, 7);
		}

		/// <summary>
		/// Keeps the value the cell has just taken: StoreValue.
		/// </summary>
		internal virtual void ResetState()
		{
			this.StoreValue();
		}

		internal Row row_0
		{
			get
			{
				return this.row;
			}
		}

		public int Row
		{
			get
			{
				return this.row.Index;
			}
		}

		public int Column
		{
			get
			{
				return this.cellValue.Column;
			}
		}

		/// <summary>
		/// The cell's name, such as "B3".
		/// </summary>
		public string Name
		{
			get
			{
				return CellsHelper.CellIndexToName(this.row.Index, this.Column);
			}
		}

		/// <summary>
		/// The value: null, a string, a bool, an int, a double, a DateTime, or the text of an
		/// error ("#DIV/0!").
		/// </summary>
		public object Value
		{
			get
			{
				CellValue result = this.GetResult();
				object value = result.Value;
				switch (result.Type)
				{
					case CellValueType2.Number:
					case CellValueType2.Integer:
						double number = result.Type == CellValueType2.Integer ? CompactNumber.ToDouble((int)value) : (double)value;
						if (this.IsDateFormatted())
						{
							return CellsHelper.GetDateTimeFromDouble(number, this.cells.GetWorksheet().Workbook.Settings.Date1904);
						}
						return number;
					case CellValueType2.Error:
						return ErrorText((byte)value);
					case CellValueType2.String:
						return value is TextValue ? ((TextValue)value).Text : value;
					default:
						return value;
				}
			}
		}

		/// <summary>
		/// The text the cell shows: its value as its number format gives it.
		/// </summary>
		internal string GetDisplayString()
		{
			return this.StringValue;
		}

		/// <summary>
		/// The cell's reference text, such as "B3".
		/// </summary>
		internal string GetCellName()
		{
			return this.Name;
		}

		internal Worksheet Worksheet
		{
			get
			{
				return this.cells.GetWorksheet();
			}
		}

		/// <summary>
		/// A key for the cell at row and column of the sheet at sheetIndex, one for each place:
		/// the column in the low 14 bits, the row in the next 20, the sheet above.
		/// </summary>
		internal static long ToCellKey(int sheetIndex, int row, int column)
		{
			return (long)sheetIndex << 34 | (long)row << 14 | (long)column;
		}

		/// <summary>
		/// The sheet index of a key made by ToCellKey.
		/// </summary>
		internal static int SheetIndexOfKey(long key)
		{
			return (int)(key >> 34);
		}

		/// <summary>
		/// The row of a key made by ToCellKey.
		/// </summary>
		internal static int RowOfKey(long key)
		{
			return (int)(key >> 14) & 0xFFFFF;
		}

		/// <summary>
		/// The column of a key made by ToCellKey.
		/// </summary>
		internal static int ColumnOfKey(long key)
		{
			return (int)key & 0x3FFF;
		}

		public CellValueType Type
		{
			get
			{
				switch (this.GetResult().Type)
				{
					case CellValueType2.Blank:
						return CellValueType.IsNull;
					case CellValueType2.Number:
					case CellValueType2.Integer:
						return this.IsDateFormatted() ? CellValueType.IsDateTime : CellValueType.IsNumeric;
					case CellValueType2.Boolean:
						return CellValueType.IsBool;
					case CellValueType2.Error:
						return CellValueType.IsError;
					case CellValueType2.String:
						return CellValueType.IsString;
					default:
						return CellValueType.IsUnknown;
				}
			}
		}

		/// <summary>
		/// The value as its number format shows it: the style's custom code, else its built-in
		/// number; an error shows its text.
		/// </summary>
		public string StringValue
		{
			get
			{
				object v = this.Value;
				if (v == null)
				{
					return "";
				}
				if (this.Type == CellValueType.IsError)
				{
					return (string)v;
				}
				CalculationOptions options = this.cells.GetWorksheet().Workbook.Settings.GetCulture();
				return options.Format(this.GetFormatCode(options), v, false).StringValue;
			}
		}

		/// <summary>
		/// The cell's number format code: its style's custom code, else its built-in number's.
		/// </summary>
		private string GetFormatCode(CalculationOptions options)
		{
			Style style = this.GetDisplayStyle();
			return style.Custom == null || style.Custom.Length == 0 ? FormatCodeUtil.GetBuiltinFormat(style.Number, options.GetCultureSettings()) : style.Custom;
		}

		/// <summary>
		/// Whether the cell's number format shows a number as a date or a time.
		/// </summary>
		private bool IsDateFormatted()
		{
			return DateFormatPattern.IsDateFormatCode(this.GetFormatCode(this.cells.GetWorksheet().Workbook.Settings.GetCulture()));
		}

		/// <summary>
		/// A copy of the cell's style; changes reach the cell through SetStyle.
		/// </summary>
		public virtual Style GetStyle()
		{
			Style copy = new Style(this.cells.GetWorksheets());
			copy.Copy(this.GetDisplayStyle());
			return copy;
		}

		/// <summary>
		/// A cell without its own style gets a new entry of the workbook's style table, its index
		/// kept in the row store; the entry is the cell's alone and takes style's settings.
		/// </summary>
		public virtual void SetStyle(Style style)
		{
			StyleCollection styles = this.cells.GetWorkbook().GetStyles();
			if (!this.HasOwnStyle())
			{
				this.SetStyleIndex(styles.IndexOf(new Style(this.cells.GetWorksheets())));
			}
			styles[this.cellValue.StyleIndex].Copy(style);
		}

		/// <summary>
		/// Keeps styleIndex, an index of the workbook's style table, as the cell's in the row store.
		/// </summary>
		internal virtual void SetStyleIndex(int styleIndex)
		{
			this.cellValue.StyleIndex = styleIndex;
			this.dataIndex = this.row.cellCollection.IndexOfColumn(this.cellValue.Column);
			this.row.rowData.WriteCell(this.dataIndex, this.cellValue, 2);
		}

		/// <summary>
		/// The model keeps every setting of a style, so the whole style applies whether or not
		/// explicitFlag asks for only the settings made explicitly.
		/// </summary>
		public virtual void SetStyle(Style style, bool explicitFlag)
		{
			this.SetStyle(style);
		}

		/// <summary>
		/// Applies the settings flag selects; the model's StyleFlag selects all or none.
		/// </summary>
		public virtual void SetStyle(Style style, StyleFlag flag)
		{
			if (flag.All)
			{
				this.SetStyle(style);
			}
		}

		/// <summary>
		/// The formula, starting with '=', or null when the cell holds none. Each cell of an array
		/// formula gives the formula of the whole array. Setting it parses the text into tokens
		/// and clears the value until the formula is calculated; a formula that cannot be parsed
		/// is refused with a CellsException of type Formula.
		/// </summary>
		public string Formula
		{
			get
			{
				CellFormula formula = this.GetCellFormula();
				if (formula == null)
				{
					return null;
				}
				FormulaManager manager = this.cells.GetWorksheets().Formula;
				if (formula.IsInArray)
				{
					int row, column;
					manager.GetReference(formula.Formula, out row, out column);
					FormulaInfo body = this.cells[row, column].GetFormulaBody();
					return body == null || !body.IsArray() ? null : manager.GetFormula(body.Formula, row, column);
				}
				return manager.GetFormula(formula.Formula, this.row.Index, this.Column);
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					if (this.GetCellFormula() != null)
					{
						this.ClearValue();
					}
					return;
				}
				this.SetFormula(new CellFormula(this.row.Index, this.Column, this.cells.GetWorksheets().Formula.Parse(this.cells.GetWorksheet().Index, this.row.Index, this.Column, value, 0)));
			}
		}

		/// <summary>
		/// Puts formula into the sheet's formula list and the row store as the cell's value.
		/// </summary>
		internal virtual void SetFormula(CellFormula formula)
		{
			this.ResetValue();
			this.cells.formulas.Add(formula);
			this.cellValue.Type = CellValueType2.Formula;
			this.cellValue.Value = formula;
			this.ResetState();
		}

		/// <summary>
		/// Sets one formula over rowNumber rows and columnNumber columns from this cell. Each
		/// cell of the area keeps a tExp token pointing here, and this cell, the array's header,
		/// keeps the tokens with the area.
		/// </summary>
		public void SetArrayFormula(string arrayFormula, int rowNumber, int columnNumber)
		{
			if (rowNumber < 1 || columnNumber < 1)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid array formula area: " + rowNumber + " rows, " + columnNumber + " columns");
			}
			byte[] tokens = this.cells.GetWorksheets().Formula.Parse(this.cells.GetWorksheet().Index, this.row.Index, this.Column, arrayFormula, 0);
			byte[] reference = FormulaManager.CreateReference(this.row.Index, this.Column);
			CellArea area = CellArea.CreateCellArea(this.row.Index, this.Column, this.row.Index + rowNumber - 1, this.Column + columnNumber - 1);
			for (int r = 0; r < rowNumber; r++)
			{
				for (int c = 0; c < columnNumber; c++)
				{
					int row = this.row.Index + r, column = this.Column + c;
					CellFormula formula = r + c == 0 ? new FormulaHeaderCell(row, column, new FormulaInfo(tokens, area, true)) : new CellFormula(row, column);
					formula.Formula = reference;
					formula.SetInArray(true);
					this.cells[row, column].SetFormula(formula);
				}
			}
		}

		/// <summary>
		/// The tokens of the cell's formula; a cell of an array formula gives those its header
		/// keeps. Null when the cell holds no formula.
		/// </summary>
		internal byte[] GetFormulaTokens()
		{
			CellFormula formula = this.GetCellFormula();
			if (formula != null && formula.IsInArray)
			{
				FormulaInfo body = this.cells[BitConverter.ToUInt16(formula.Formula, 1), BitConverter.ToUInt16(formula.Formula, 3)].GetFormulaBody();
				return body == null || !body.IsArray() ? null : body.Formula;
			}
			return formula == null ? null : formula.Formula;
		}

		public virtual void PutValue(string stringValue)
		{
			this.SetValue(stringValue, false);
		}

		/// <summary>
		/// With isConverted, text that reads as a number or a date is put as that value, and a
		/// cell with the General format takes the format the text implies, such as "0.00%" for
		/// "12.5%". Other text is put as text.
		/// </summary>
		public void PutValue(string stringValue, bool isConverted)
		{
			ParsedNumber parsed = null;
			if (isConverted && stringValue != null)
			{
				parsed = NameResolver.TryParseCellValue(stringValue, this.cells.GetWorksheet().Workbook.Settings.GetCulture());
			}
			if (parsed == null)
			{
				this.PutValue(stringValue);
				return;
			}
			Style style = this.GetStyle();
			if (parsed.FormatIndex != 0 && style.Number == 0 && (style.Custom == null || style.Custom.Length == 0))
			{
				style.Number = parsed.FormatIndex;
				this.SetStyle(style);
			}
			if (parsed.GetValueType() == CellValueType.IsDateTime)
			{
				this.PutValue((DateTime)parsed.Value);
			}
			else
			{
				this.SetValue((double)parsed.Value, false);
			}
		}

		public void PutValue(int intValue)
		{
			this.SetValue(intValue, false);
		}

		public void PutValue(double doubleValue)
		{
			this.SetValue(doubleValue, false);
		}

		public void PutValue(bool boolValue)
		{
			this.SetValue(boolValue, false);
		}

		/// <summary>
		/// Puts a value of any kind: null clears the cell; text, booleans, numbers and dates go
		/// as themselves; any other object goes as its text.
		/// </summary>
		public void PutValue(object objectValue)
		{
			if (objectValue == null)
			{
				this.ClearValue();
				return;
			}
			switch (System.Type.GetTypeCode(objectValue.GetType()))
			{
				case TypeCode.String:
					this.PutValue((string)objectValue);
					break;
				case TypeCode.Boolean:
					this.PutValue((bool)objectValue);
					break;
				case TypeCode.DateTime:
					this.PutValue((DateTime)objectValue);
					break;
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					this.PutValue(Convert.ToDouble(objectValue, CultureInfo.InvariantCulture));
					break;
				default:
					this.PutValue(objectValue.ToString());
					break;
			}
		}

		public void PutValue(DateTime dateTime)
		{
			this.SetValue(CellsHelper.GetDoubleFromDateTime(dateTime, this.cells.GetWorksheet().Workbook.Settings.Date1904), true);
		}

		private void SetValue(object value, bool isDate)
		{
			if (value is string)
			{
				this.SetStringValue((string)value);
			}
			else
			{
				this.ResetValue();
				this.cellValue.TrySetValue(value, false);
				this.ResetState();
				if (isDate)
				{
					this.SetDateFormat();
				}
			}
		}

		/// <summary>
		/// Gives a number put as a date the short date format, or the date and time format when it
		/// has a time, unless the cell's number format shows a date already.
		/// </summary>
		private void SetDateFormat()
		{
			if (!this.IsDateFormatted())
			{
				Style style = this.GetStyle();
				style.Number = (double)this.cellValue.Value % 1 == 0 ? 14 : 22;
				this.SetStyle(style);
			}
		}

		/// <summary>
		/// Keeps the text as an entry of the workbook's shared-string table: cells holding the same
		/// plain text share one entry.
		/// </summary>
		internal virtual void SetStringValue(string value)
		{
			if (value == null)
			{
				this.ClearValue();
				return;
			}
			TextValue entry = this.cells.GetWorksheets().sharedStrings.GetOrAdd(value);
			this.SetRawValue(CellValueType2.String, entry, false);
		}

		/// <summary>
		/// Stores a value of the given type as it is; flag marks a number shown as a date.
		/// </summary>
		internal virtual void SetRawValue(CellValueType2 valueType, object value, bool flag)
		{
			this.ResetValue();
			this.cellValue.Type = valueType;
			this.cellValue.Value = value;
			this.ResetState();
			if (flag)
			{
				this.SetDateFormat();
			}
		}

		internal virtual void ClearValue()
		{
			this.SetRawValue(CellValueType2.Blank, null, false);
		}

		/// <summary>
		/// Gives back the cell's shared-string entry or its place in the formula list, if it
		/// holds one, before the cell takes another value.
		/// </summary>
		internal virtual void ResetValue()
		{
			if (this.cellValue.Type == CellValueType2.Formula)
			{
				this.cells.formulas.RemoveAt(((CellFormula)this.cellValue.Value).Index);
			}
			if (this.cellValue.Type == CellValueType2.String)
			{
				TextValue entry = (TextValue)this.cellValue.Value;
				if (entry.Index >= 0 && this.cells.GetWorksheets().sharedStrings.GetByIndex(entry.Index) == entry)
				{
					this.cells.GetWorksheets().sharedStrings.ReleaseEntry(entry);
				}
			}
		}

		/// <summary>
		/// The text of a string cell; empty for any other value.
		/// </summary>
		internal string GetStringText()
		{
			if (this.cellValue.Type == CellValueType2.String)
			{
				return ((TextValue)this.cellValue.Value).Text;
			}
			return "";
		}

		/// <summary>
		/// The value of a boolean cell.
		/// </summary>
		public bool BoolValue
		{
			get
			{
				CellValue result = this.GetResult();
				if (result.Type != CellValueType2.Boolean)
				{
					throw new CellsException(ExceptionType.InvalidData, "Cell " + this.Name + " does not hold a boolean value.");
				}
				return (bool)result.Value;
			}
		}

		/// <summary>
		/// The number of a numeric cell, with its fraction cut off: 2.7 gives 2. A date gives its
		/// serial number.
		/// </summary>
		public int IntValue
		{
			get
			{
				CellValue result = this.GetResult();
				if (!result.IsNumeric())
				{
					throw new CellsException(ExceptionType.InvalidData, "Cell " + this.Name + " does not hold a number.");
				}
				return (int)(result.Type == CellValueType2.Integer ? CompactNumber.ToDouble((int)result.Value) : (double)result.Value);
			}
		}

		/// <summary>
		/// The index of the cell's style in the workbook's style table; 15 without its own.
		/// </summary>
		internal int GetStyleIndex()
		{
			return this.HasOwnStyle() ? this.cellValue.StyleIndex : 15;
		}

		/// <summary>
		/// Whether the cell has a style of its own rather than the default: the first 16 entries
		/// of the style table are the default's.
		/// </summary>
		internal bool HasOwnStyle()
		{
			return this.cellValue.StyleIndex > 15;
		}

		/// <summary>
		/// What the sheet's conditional formats give the cell, or null when none applies.
		/// </summary>
		public ConditionalFormattingResult GetConditionalFormattingResult()
		{
			return this.cells.GetWorksheet().ConditionalFormattings.GetResult(this);
		}

		/// <summary>
		/// The style the cell is shown with: its entry of the workbook's style table, read only.
		/// </summary>
		internal Style GetDisplayStyle()
		{
			return this.cells.GetWorkbook().GetStyles()[this.GetStyleIndex()];
		}

		/// <summary>
		/// The run of characters start..start+length-1 of a string cell, as one FontSetting whose
		/// font can be changed; the cell's text becomes rich text.
		/// </summary>
		public FontSetting Characters(int startIndex, int length)
		{
			string text = this.GetStringText();
			if (this.cellValue.Type != CellValueType2.String || startIndex < 0 || length < 1 || startIndex + length > text.Length)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid characters of cell " + this.Name + ": start " + startIndex + ", length " + length);
			}
			RichTextString rich = this.GetRichText();
			ArrayList runs = rich.GetCharacters(this.cells.GetWorksheets(), this);
			if (runs == null || runs.Count == 0)
			{
				runs = new ArrayList();
				FontSetting whole = new FontSetting(0, text.Length, this.cells.GetWorksheets(), false);
				whole.Font.Copy(this.GetStyle().Font);
				runs.Add(whole);
			}
			int end = startIndex + length;
			SplitAt(runs, startIndex);
			SplitAt(runs, end);
			// After the splits a run starts at startIndex; the runs up to end join it.
			int first = 0;
			while (((FontSetting)runs[first]).StartIndex != startIndex)
			{
				first++;
			}
			while (first + 1 < runs.Count && ((FontSetting)runs[first + 1]).StartIndex < end)
			{
				runs.RemoveAt(first + 1);
			}
			FontSetting result = (FontSetting)runs[first];
			result.SetLength(length);
			rich.SetCharacterList(runs);
			rich.FormatRuns = null;
			return result;
		}

		/// <summary>
		/// The runs of a rich-text cell, or null for a cell without them.
		/// </summary>
		public FontSetting[] GetCharacters()
		{
			if (this.cellValue.Type != CellValueType2.String || !((TextValue)this.cellValue.Value).IsRichText)
			{
				return null;
			}
			ArrayList runs = ((RichTextString)this.cellValue.Value).GetCharacters(this.cells.GetWorksheets(), this);
			if (runs == null)
			{
				return null;
			}
			return (FontSetting[])runs.ToArray(typeof(FontSetting));
		}

		/// <summary>
		/// The cell's text as its own rich-text entry, taking the place of a shared plain entry.
		/// </summary>
		private RichTextString GetRichText()
		{
			TextValue entry = (TextValue)this.cellValue.Value;
			if (entry.IsRichText)
			{
				return (RichTextString)entry;
			}
			RichTextString rich = new RichTextString(entry.Text, null, 1);
			this.cells.GetWorksheets().sharedStrings.AppendRichText(rich);
			this.SetRawValue(CellValueType2.String, rich, false);
			return rich;
		}

		/// <summary>
		/// Splits the run that spans position so that a run starts there.
		/// </summary>
		private static void SplitAt(ArrayList runs, int position)
		{
			for (int i = 0; i < runs.Count; i++)
			{
				FontSetting run = (FontSetting)runs[i];
				if (run.StartIndex < position && run.StartIndex + run.Length > position)
				{
					FontSetting tail = new FontSetting(position, run.StartIndex + run.Length - position, run.Worksheets, false);
					tail.Font.Copy(run.Font);
					run.SetLength(position - run.StartIndex);
					runs.Insert(i + 1, tail);
					return;
				}
			}
		}

		/// <summary>
		/// The cell's formula as App.Formulas.FormulaEvaluator reads it (its tokens, calculation
		/// state and result); null for a cell without one.
		/// </summary>
		internal CellFormula GetFormulaData()
		{
			return this.GetCellFormula();
		}

		internal bool HasFormula()
		{
			return this.GetFormulaData() != null;
		}

		internal bool IsFormula()
		{
			return this.HasFormula();
		}

		/// <summary>
		/// Calculating a formula cell can make rows, so a row walk over it is resynced.
		/// </summary>
		internal bool HasChangedRows()
		{
			return this.HasFormula();
		}

		/// <summary>
		/// The formula tokens the cell keeps: a tExp token for a cell of an array formula.
		/// </summary>
		internal byte[] GetStoredTokens()
		{
			CellFormula formula = this.GetFormulaData();
			return formula == null ? null : formula.Formula;
		}

		/// <summary>
		/// The formula of the whole area, kept by the header of an array formula; else null.
		/// </summary>
		internal FormulaInfo GetAreaFormula()
		{
			CellFormula formula = this.GetFormulaData();
			return formula == null ? null : formula.GetFormulaObject();
		}

		/// <summary>
		/// True while the cell is calculated as an array: a cell of an array formula.
		/// </summary>
		internal bool IsCalculatedAsArray()
		{
			CellFormula formula = this.GetFormulaData();
			return formula != null && formula.IsInArray;
		}

		internal bool IsInArray
		{
			get
			{
				return this.IsCalculatedAsArray();
			}
		}

		internal bool IsInArrayFormula()
		{
			return this.IsCalculatedAsArray();
		}

		internal bool IsArrayFormula()
		{
			return this.IsCalculatedAsArray();
		}

		internal bool IsArrayHeader
		{
			get
			{
				CellFormula formula = this.GetFormulaData();
				return formula != null && formula.IsArrayHeader;
			}
		}

		/// <summary>
		/// True for a cell whose tokens point at the header of an array or shared formula.
		/// </summary>
		internal bool PointsToFormulaHeader()
		{
			byte[] tokens = this.GetStoredTokens();
			return tokens != null && tokens.Length >= 5 && (tokens[0] == 1 || tokens[0] == 2);
		}

		/// <summary>
		/// The calculation state: 0 not calculated, 1 being calculated, 2 done (also for a cell
		/// without a formula).
		/// </summary>
		internal int GetCalculationState()
		{
			CellFormula formula = this.GetFormulaData();
			return formula == null ? 2 : formula.GetFormulaType();
		}

		internal void SetCalculationState(int state)
		{
			CellFormula formula = this.GetFormulaData();
			if (formula != null)
			{
				formula.SetFormulaType((byte)state);
			}
		}

		/// <summary>
		/// True when a pass over a circular reference has already given the cell its value.
		/// </summary>
		internal bool IsCalculated()
		{
			CellFormula formula = this.GetFormulaData();
			return formula != null && formula.IsCalculated();
		}

		internal void SetCalculated(bool value)
		{
			CellFormula formula = this.GetFormulaData();
			if (formula != null)
			{
				formula.SetCalculated(value);
			}
		}

		/// <summary>
		/// The value as the evaluator takes it: null, a double, a bool, a string or an ErrorType;
		/// for a formula cell its last result.
		/// </summary>
		internal object GetEvaluatorValue()
		{
			CellFormula formula = this.GetFormulaData();
			App.Layout.CellValueType2 type = formula == null ? this.cellValue.Type : formula.ValueType;
			object value = formula == null ? this.cellValue.Value : formula.Value;
			switch (type)
			{
				case App.Layout.CellValueType2.Number:
				case App.Layout.CellValueType2.Boolean:
					return value;
				case App.Layout.CellValueType2.Integer:
					return CompactNumber.ToDouble((int)value);
				case App.Layout.CellValueType2.Error:
					return ErrorConverter.FromCode((byte)value);
				case App.Layout.CellValueType2.String:
					return value is TextValue ? ((TextValue)value).Text : value;
				default:
					return null;
			}
		}

		/// <summary>
		/// Keeps a result of the evaluator as the formula's value, with the calculation state; an
		/// array gives its first element and no result gives 0.
		/// </summary>
		internal void SetFormulaResult(object value, int state)
		{
			CellFormula formula = this.GetFormulaData();
			if (formula == null)
			{
				return;
			}
			if (value is Cell)
			{
				value = ((Cell)value).GetEvaluatorValue();
			}
			while (value is object[][])
			{
				object[][] rows = (object[][])value;
				value = rows.Length == 0 || rows[0].Length == 0 ? null : rows[0][0];
			}
			if (value is ErrorType)
			{
				formula.ValueType = App.Layout.CellValueType2.Error;
				formula.Value = ErrorConverter.ToErrorCode((ErrorType)value);
			}
			else if (value is DateTime)
			{
				formula.ValueType = App.Layout.CellValueType2.Number;
				formula.Value = CellsHelper.GetDoubleFromDateTime((DateTime)value, this.cells.GetWorkbook().Settings.Date1904);
			}
			else if (value is bool || value is string)
			{
				formula.ValueType = value is bool ? App.Layout.CellValueType2.Boolean : App.Layout.CellValueType2.String;
				formula.Value = value;
			}
			else
			{
				formula.ValueType = App.Layout.CellValueType2.Number;
				formula.Value = value == null || value is Cell ? 0.0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
			}
			formula.SetFormulaType((byte)state);
		}

		internal string GetReference()
		{
			return this.Name;
		}

		/// <summary>
		/// The text of an error code: #NULL! 0, #DIV/0! 7, #VALUE! 15, #REF! 23, #NAME? 29,
		/// #NUM! 36, #N/A 42.
		/// </summary>
		private static string ErrorText(byte code)
		{
			switch (code)
			{
				case 0:
					return "#NULL!";
				case 7:
					return "#DIV/0!";
				case 15:
					return "#VALUE!";
				case 23:
					return "#REF!";
				case 29:
					return "#NAME?";
				case 36:
					return "#NUM!";
				default:
					return "#N/A";
			}
		}

		/// <summary>
		/// True when the cell heads a shared formula.
		/// </summary>
		internal bool IsSharedFormulaHeader()
		{
			CellFormula formula = this.GetFormulaData();
			return formula != null && formula.IsSharedHeader();
		}
	}
}
