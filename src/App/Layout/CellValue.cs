using System;
using Aspose.Cells;

namespace App.Layout
{
	/// <summary>
	/// One stored cell: its column, style index, value type and value. Strings are held as
	/// shared-string entries (TextValue), formulas as CellFormula, errors as their byte codes and
	/// packed numbers (Integer) as CompactNumber ints.
	/// </summary>
	internal class CellValue
	{
		internal short Column;

		internal int StyleIndex = -1;

		internal CellValueType2 Type;

		internal object Value;

		/// <summary>
		/// Set on string cells whose text carries rich-text runs or a leading apostrophe.
		/// </summary>
		internal bool IsFlagged;

		internal CellValue()
		{
		}

		internal CellValue(int column)
		{
			this.Column = (short)column;
		}

		internal CellValue(CellValue source)
		{
			this.Copy(source);
		}

		internal void Copy(CellValue source)
		{
			this.Copy(source, 7);
		}

		/// <summary>
		/// Mask bit 1 copies the column, bit 2 the style index and bit 4 the value, its type and
		/// flag.
		/// </summary>
		internal void Copy(CellValue source, int mask)
		{
			if ((mask & 1) != 0)
			{
				this.Column = source.Column;
			}
			if ((mask & 2) != 0)
			{
				this.StyleIndex = source.StyleIndex;
			}
			if ((mask & 4) != 0)
			{
				this.Type = source.Type;
				this.Value = source.Value;
				this.IsFlagged = source.IsFlagged;
			}
		}

		internal bool IsNumeric()
		{
			return this.Type == CellValueType2.Number || this.Type == CellValueType2.Integer;
		}

		/// <summary>
		/// Stores value when it needs no table: null, bool, numbers (as double) and errors (as
		/// their codes). A string is kept as text and a DateTime as itself (type Number) for the
		/// caller to turn into a shared-string entry or a serial; both return false, as does any
		/// other object.
		/// </summary>
		internal bool TrySetValue(object value, bool keepText)
		{
			this.IsFlagged = false;
			if (value == null)
			{
				this.Type = CellValueType2.Blank;
				this.Value = null;
				return true;
			}
			if (value is ErrorType)
			{
				this.Type = CellValueType2.Error;
				this.Value = ToErrorCode((ErrorType)value);
				return true;
			}
			switch (System.Type.GetTypeCode(value.GetType()))
			{
				case TypeCode.Boolean:
					this.Type = CellValueType2.Boolean;
					this.Value = value;
					return true;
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
					this.Type = CellValueType2.Number;
					this.Value = Convert.ToDouble(value);
					return true;
				case TypeCode.DateTime:
					this.Type = CellValueType2.Number;
					this.Value = value;
					return false;
				case TypeCode.String:
					this.Type = CellValueType2.String;
					this.Value = value;
					return false;
				default:
					this.Type = CellValueType2.String;
					this.Value = value;
					return false;
			}
		}

		/// <summary>
		/// The BIFF code of an error value: #NULL! 0, #DIV/0! 7, #VALUE! 15, #REF! 23, #NAME? 29,
		/// #NUM! 36, #N/A 42.
		/// </summary>
		private static byte ToErrorCode(ErrorType error)
		{
			switch (error)
			{
				case ErrorType.Div:
					return 7;
				case ErrorType.Value:
					return 15;
				case ErrorType.Ref:
					return 23;
				case ErrorType.Name:
					return 29;
				case ErrorType.Number:
					return 36;
				case ErrorType.NA:
					return 42;
				default:
					return 0;
			}
		}
	}
}
