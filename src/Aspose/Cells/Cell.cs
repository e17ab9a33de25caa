using System;
using System.Globalization;
using System.Runtime.InteropServices;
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

		private int row;

		private int column;

		private object value;

		private bool isDate;

		private byte[] formula;

		private byte[] arrayFormula;

		internal Cell(Cells cells, int row, int column)
		{
			this.cells = cells;
			this.row = row;
			this.column = column;
		}

		public int Row
		{
			get
			{
				return this.row;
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
				return CellsHelper.CellIndexToName(this.row, this.column);
			}
		}

		/// <summary>
		/// The value: null, a string, a bool, an int, a double, a DateTime or an ErrorType.
		/// </summary>
		public object Value
		{
			get
			{
				if (this.isDate)
				{
					return CellsHelper.GetDateTimeFromDouble((double)this.value, this.cells.Worksheet.Workbook.Settings.Date1904);
				}
				return this.value;
			}
		}

		public CellValueType Type
		{
			get
			{
				if (this.value == null)
				{
					return CellValueType.IsNull;
				}
				if (this.isDate)
				{
					return CellValueType.IsDateTime;
				}
				if (this.value is string)
				{
					return CellValueType.IsString;
				}
				if (this.value is bool)
				{
					return CellValueType.IsBool;
				}
				if (this.value is ErrorType)
				{
					return CellValueType.IsError;
				}
				if (this.value is double || this.value is int)
				{
					return CellValueType.IsNumeric;
				}
				return CellValueType.IsUnknown;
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
				return manager.GetFormula(this.formula, this.row, this.column);
			}
			set
			{
				if (value == null || value.Length == 0)
				{
					this.formula = null;
					return;
				}
				this.formula = this.cells.Worksheet.Worksheets.Formula.Parse(this.cells.Worksheet.Index, this.row, this.column, value, 0);
				this.value = null;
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
			byte[] tokens = this.cells.Worksheet.Worksheets.Formula.Parse(this.cells.Worksheet.Index, this.row, this.column, arrayFormula, 0);
			byte[] reference = FormulaManager.CreateReference(this.row, this.column);
			for (int r = 0; r < rowNumber; r++)
			{
				for (int c = 0; c < columnNumber; c++)
				{
					Cell cell = this.cells[this.row + r, this.column + c];
					cell.formula = reference;
					cell.value = null;
					cell.isDate = false;
				}
			}
			this.arrayFormula = tokens;
		}

		public void PutValue(string stringValue)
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
			this.value = value;
			this.isDate = isDate;
			this.formula = null;
		}
	}
}
