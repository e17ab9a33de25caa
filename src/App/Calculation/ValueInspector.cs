using System;
using Aspose.Cells;

namespace App.Calculation
{
	/// <summary>
	/// The information functions over a value: ISERR, ISTEXT, ISNONTEXT, ISEVEN, ISODD,
	/// ERROR.TYPE, N and TYPE.
	/// </summary>
	internal class ValueInspector
	{
		/// <summary>
		/// ISERR: any error but #N/A.
		/// </summary>
		internal static object IsErr(object value)
		{
			return value is ErrorType && (ErrorType)value != ErrorType.NA;
		}

		/// <summary>
		/// TYPE: 1 number (or empty), 2 text, 4 logical, 16 error, 64 array.
		/// </summary>
		internal static object GetTypeNumber(object value)
		{
			if (value is string)
			{
				return 2.0;
			}
			if (value is bool)
			{
				return 4.0;
			}
			if (value is ErrorType)
			{
				return 16.0;
			}
			if (value is Array)
			{
				return 64.0;
			}
			return 1.0;
		}

		/// <summary>
		/// N: a number as it is, a date as its serial, TRUE as 1, anything else 0; errors pass.
		/// </summary>
		internal static object ToNumberOrZero(object value, bool date1904)
		{
			if (value is object[][])
			{
				object[][] rows = (object[][])value;
				value = rows.Length > 0 && rows[0] != null && rows[0].Length > 0 ? rows[0][0] : null;
			}
			if (value is double || value is ErrorType)
			{
				return value;
			}
			if (value is DateTime)
			{
				return CellsHelper.GetDoubleFromDateTime((DateTime)value, date1904);
			}
			if (value is bool)
			{
				return (bool)value ? 1.0 : 0.0;
			}
			return 0.0;
		}

		/// <summary>
		/// ERROR.TYPE: 1 #NULL!, 2 #DIV/0!, 3 #VALUE!, 4 #REF!, 5 #NAME?, 6 #NUM!, 7 #N/A; #N/A for
		/// anything that is no error.
		/// </summary>
		internal static object GetErrorTypeNumber(object value)
		{
			if (!(value is ErrorType))
			{
				return ErrorType.NA;
			}
			switch ((ErrorType)value)
			{
			case ErrorType.Null:
				return 1.0;
			case ErrorType.Div:
				return 2.0;
			case ErrorType.Value:
				return 3.0;
			case ErrorType.Ref:
				return 4.0;
			case ErrorType.Name:
				return 5.0;
			case ErrorType.Number:
				return 6.0;
			case ErrorType.NA:
				return 7.0;
			}
			return ErrorType.NA;
		}

		/// <summary>
		/// ISODD of the truncated number.
		/// </summary>
		internal static object IsOdd(object value, bool date1904)
		{
			object even = IsEven(value, date1904);
			return even is bool ? (object)!(bool)even : even;
		}

		/// <summary>
		/// ISEVEN of the truncated number; empty counts 0, text that is no number gives #VALUE!.
		/// </summary>
		internal static object IsEven(object value, bool date1904)
		{
			if (value is bool)
			{
				return ErrorType.Value;
			}
			object number = ValueConverter.NormalizeValue(value, date1904);
			if (!(number is double))
			{
				return number;
			}
			return Math.Truncate((double)number) % 2.0 == 0.0;
		}

		/// <summary>
		/// ISNONTEXT.
		/// </summary>
		internal static object IsNonText(object value)
		{
			return !(value is string);
		}

		/// <summary>
		/// ISTEXT.
		/// </summary>
		internal static object IsText(object value)
		{
			return value is string;
		}
	}
}
