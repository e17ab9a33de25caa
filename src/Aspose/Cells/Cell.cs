using System;
using System.Globalization;
using System.Runtime.InteropServices;
using App.Layout;
using Formulas;

namespace Aspose.Cells
{
	/// <summary>
	/// One cell of a worksheet: its place and its value.
	/// </summary>
	[ComVisible(true)]
	public class Cell
	{
		private Cells cells;

		private Row row;

		private int column;

		/// <summary>
		/// The stored value: its type (CellValueType2) and data. Dates are numbers shown through
		/// isDate.
		/// </summary>
		internal CellValue class972_0 = new CellValue();

		private bool isDate;

		/// <summary>
		/// The cell's own style; null while it takes the default.
		/// </summary>
		private Style style;

		private byte[] formula;

		private byte[] arrayFormula;

		internal Cell(Cells cells, Row row, int column)
		{
			this.cells = cells;
			this.row = row;
			this.column = column;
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
				return this.column;
			}
		}

		/// <summary>
		/// The cell's name, such as "B3".
		/// </summary>
		public string Name
		{
			get
			{
				return CellsHelper.CellIndexToName(this.row.Index, this.column);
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
				object value = this.class972_0.Value;
				switch (this.class972_0.Type)
				{
					case CellValueType2.Number:
						if (this.isDate)
						{
							return CellsHelper.GetDateTimeFromDouble((double)value, this.cells.Worksheet.Workbook.Settings.Date1904);
						}
						return value;
					case CellValueType2.Error:
						return ErrorText((byte)value);
					default:
						return value;
				}
			}
		}

		public CellValueType Type
		{
			get
			{
				switch (this.class972_0.Type)
				{
					case CellValueType2.Blank:
						return CellValueType.IsNull;
					case CellValueType2.Number:
						return this.isDate ? CellValueType.IsDateTime : CellValueType.IsNumeric;
					case CellValueType2.Integer:
						return CellValueType.IsNumeric;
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
		/// The value as text.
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
				if (v is bool)
				{
					return (bool)v ? "TRUE" : "FALSE";
				}
				return Convert.ToString(v, CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// A copy of the cell's style; changes reach the cell through SetStyle.
		/// </summary>
		public virtual Style GetStyle()
		{
			Style copy = new Style();
			if (this.style != null)
			{
				copy.Copy(this.style);
			}
			return copy;
		}

		public virtual void SetStyle(Style style)
		{
			if (this.style == null)
			{
				this.style = new Style();
			}
			this.style.Copy(style);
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
				if (this.formula == null)
				{
					return null;
				}
				FormulaManager manager = this.cells.Worksheet.Worksheets.Formula;
				if (manager.HasToken(1, this.formula))
				{
					int row, column;
					manager.GetReference(this.formula, out row, out column);
					byte[] tokens = this.cells[row, column].arrayFormula;
					return tokens == null ? null : manager.GetFormula(tokens, row, column);
				}
				return manager.GetFormula(this.formula, this.row.Index, this.column);
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					this.formula = null;
					return;
				}
				this.formula = this.cells.Worksheet.Worksheets.Formula.Parse(this.cells.Worksheet.Index, this.row.Index, this.column, value, 0);
				this.ClearValue();
				this.isDate = false;
			}
		}

		/// <summary>
		/// Sets one formula over rowNumber rows and columnNumber columns from this cell. Each
		/// cell of the area keeps a tExp token pointing here, and this cell keeps the tokens.
		/// </summary>
		public void SetArrayFormula(string arrayFormula, int rowNumber, int columnNumber)
		{
			if (rowNumber < 1 || columnNumber < 1)
			{
				throw new CellsException(ExceptionType.InvalidData, "Invalid array formula area: " + rowNumber + " rows, " + columnNumber + " columns");
			}
			byte[] tokens = this.cells.Worksheet.Worksheets.Formula.Parse(this.cells.Worksheet.Index, this.row.Index, this.column, arrayFormula, 0);
			byte[] reference = FormulaManager.CreateReference(this.row.Index, this.column);
			for (int r = 0; r < rowNumber; r++)
			{
				for (int c = 0; c < columnNumber; c++)
				{
					Cell cell = this.cells[this.row.Index + r, this.column + c];
					cell.formula = reference;
					cell.ClearValue();
					cell.isDate = false;
				}
			}
			this.arrayFormula = tokens;
		}

		/// <summary>
		/// The tokens of the cell's formula; a cell of an array formula gives those its header
		/// keeps. Null when the cell holds no formula.
		/// </summary>
		internal byte[] GetFormulaTokens()
		{
			if (this.formula != null && this.formula.Length >= 5 && this.formula[0] == 1)
			{
				return this.cells[BitConverter.ToUInt16(this.formula, 1), BitConverter.ToUInt16(this.formula, 3)].arrayFormula;
			}
			return this.formula;
		}

		public virtual void PutValue(string stringValue)
		{
			this.SetValue(stringValue, false);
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

		public void PutValue(DateTime dateTime)
		{
			this.SetValue(CellsHelper.GetDoubleFromDateTime(dateTime, this.cells.Worksheet.Workbook.Settings.Date1904), true);
		}

		private void SetValue(object value, bool isDate)
		{
			this.formula = null;
			if (value is string)
			{
				this.SetStringValue((string)value);
			}
			else
			{
				this.class972_0.TrySetValue(value, false);
				this.isDate = isDate;
			}
		}

		internal virtual void SetStringValue(string value)
		{
			if (value == null)
			{
				this.ClearValue();
				return;
			}
			this.SetRawValue(CellValueType2.String, value, false);
		}

		/// <summary>
		/// Stores a value of the given type as it is; flag marks a number shown as a date.
		/// </summary>
		internal virtual void SetRawValue(CellValueType2 valueType, object value, bool flag)
		{
			this.class972_0.Type = valueType;
			this.class972_0.Value = value;
			this.isDate = flag;
		}

		internal virtual void ClearValue()
		{
			this.SetRawValue(CellValueType2.Blank, null, false);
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
	}
}
