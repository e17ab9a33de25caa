/*
 * Serializes an error cache cell as record 370: a 4-byte column index followed by one error-code
 * byte taken from ToErrorCode.
 */
using System;
using System.Text;
using Aspose.Cells;
using App.Formatting.Tokens;
using App.Records;
using PivotTableWriting;

namespace BiffRecords
{
	internal class ErrorCellRecord : BinaryRecord
	{
		internal ErrorCellRecord()
		{
			this.Code = 370;
		}

		internal void WriteValue(CellData cell)
		{
			this.ExtraBytes = new byte[5];
			Array.Copy(BitConverter.GetBytes(cell.columnIndex), 0, this.ExtraBytes, 0, 4);
			byte b = ErrorCellRecord.ToErrorCode((ErrorType)cell.storedValue);
			this.ExtraBytes[4] = b;
		}

		/// <summary>
		/// Maps each ErrorType to its byte code, and WorkbookReader.ToErrorType maps these bytes
		/// back. An unlisted type also returns 0, which reads back as Null.
		/// </summary>
		internal static byte ToErrorCode(ErrorType errorType)
		{
			switch (errorType)
			{
			case ErrorType.Null:
				return 0;
			case ErrorType.Div:
				return 7;
			case ErrorType.Value:
				return 15;
			case ErrorType.Name:
				return 29;
			case ErrorType.Ref:
				return 23;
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
