using Aspose.Cells;

namespace App.Formatting.Tokens
{
	/// <summary>
	/// One cached value of a row store: its column and its value (null, a double, a string, a
	/// bool or an ErrorType), as the record writers read it.
	/// </summary>
	internal class CellData
	{
		internal int int_0;

		internal object object_0;

		internal CellData(int column, object value)
		{
			int_0 = column;
			object_0 = value;
		}

		internal CellValueType Type
		{
			get
			{
				if (object_0 == null)
				{
					return CellValueType.IsNull;
				}
				if (object_0 is string)
				{
					return CellValueType.IsString;
				}
				if (object_0 is bool)
				{
					return CellValueType.IsBool;
				}
				if (object_0 is ErrorType)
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
			return (ErrorType)object_0;
		}

		internal double DoubleValue
		{
			get
			{
				return (double)object_0;
			}
		}

		internal bool BoolValue
		{
			get
			{
				return (bool)object_0;
			}
		}
	}
}
