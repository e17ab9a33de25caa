using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// One cached value of a row store: its column and its value (null, a double, a string, a
	/// bool or an ErrorType), as the record writers read it.
	/// </summary>
	internal class CellData
	{
		internal int columnIndex;

		internal object storedValue;

		internal CellData(int column, object value)
		{
			columnIndex = column;
			storedValue = value;
		}

		internal CellValueType Type
		{
			get
			{
				if (storedValue == null)
				{
					return CellValueType.IsNull;
				}
				if (storedValue is string)
				{
					return CellValueType.IsString;
				}
				if (storedValue is bool)
				{
					return CellValueType.IsBool;
				}
				if (storedValue is ErrorType)
				{
					return CellValueType.IsError;
				}
				return CellValueType.IsNumeric;
			}
		}

		/// <summary>
		/// The value's kind as the row stores name it.
		/// </summary>
		internal App.Layout.CellValueType2 GetStoreType()
		{
			switch (Type)
			{
			case CellValueType.IsNull:
				return App.Layout.CellValueType2.Blank;
			case CellValueType.IsString:
				return App.Layout.CellValueType2.String;
			case CellValueType.IsBool:
				return App.Layout.CellValueType2.Boolean;
			case CellValueType.IsError:
				return App.Layout.CellValueType2.Error;
			default:
				return App.Layout.CellValueType2.Number;
			}
		}

		internal ErrorType GetErrorValue()
		{
			return (ErrorType)storedValue;
		}

		internal double DoubleValue
		{
			get
			{
				return (double)storedValue;
			}
		}

		internal bool BoolValue
		{
			get
			{
				return (bool)storedValue;
			}
		}
	}
}
