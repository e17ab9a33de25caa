using System;
using System.Globalization;
using System.Runtime.InteropServices;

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
		}
	}
}
